/*
 * Makes its target fully transparent and shifts it 50 units vertically, then fades it in while
 * moving it back to zero vertical translation over Length.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.Animations
{
    public class FadeInAnimation : AnimationBase
    {
        const double Offset = 50;

        public static readonly BindableProperty DirectionProperty =
            BindableProperty.Create(nameof(Direction), typeof(FadeDirection), typeof(FadeInAnimation), FadeDirection.Up);

        public FadeDirection Direction
        {
            get => (FadeDirection)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        protected override Task BeginAnimation()
        {
            Target.Opacity = 0;
            // Up puts the target 50 below its place so it rises, and Down puts it 50 above so it
            // drops; TranslationX is kept so only the vertical offset animates.
            Target.TranslationY = Direction == FadeDirection.Up ? Offset : -Offset;
            return Task.WhenAll(
                Target.FadeTo(1, Length),
                Target.TranslateTo(Target.TranslationX, 0, Length));
        }
    }
}
