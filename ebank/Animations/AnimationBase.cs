/*
 * Base for bindable animations: Begin checks for a target, waits the optional Delay in
 * milliseconds, then runs the subclass's BeginAnimation. Duration is held as text and read through
 * Length, which derived classes pass to the Xamarin.Forms animation calls.
 */
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.Animations
{
    public abstract class AnimationBase : BindableObject
    {
        public static readonly BindableProperty TargetProperty =
            BindableProperty.Create(nameof(Target), typeof(VisualElement), typeof(AnimationBase), null);

        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(string), typeof(AnimationBase), "1000");

        public static readonly BindableProperty DelayProperty =
            BindableProperty.Create(nameof(Delay), typeof(int), typeof(AnimationBase), 0);

        public VisualElement Target
        {
            get => (VisualElement)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        public string Duration
        {
            get => (string)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public int Delay
        {
            get => (int)GetValue(DelayProperty);
            set => SetValue(DelayProperty, value);
        }

        /// <summary>
        /// Duration text that does not parse as an unsigned integer, such as "1.5s" or "-200",
        /// falls back to 1000 ms.
        /// </summary>
        protected uint Length => uint.TryParse(Duration, NumberStyles.Integer, CultureInfo.InvariantCulture, out var length) ? length : 1000;

        public async Task Begin()
        {
            // With no target the animation is skipped and the task completes at once.
            if (Target == null)
            {
                return;
            }
            if (Delay > 0)
            {
                await Task.Delay(Delay);
            }
            await BeginAnimation();
        }

        protected abstract Task BeginAnimation();
    }
}
