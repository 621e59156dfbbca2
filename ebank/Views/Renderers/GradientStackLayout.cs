/*
 * StackLayout that stores bindable start and end colours, both defaulting to Color.Default; the
 * layout itself only keeps the values set on it.
 */
using Xamarin.Forms;

namespace ebank.Views.Renderers
{
    public class GradientStackLayout : StackLayout
    {
        /// <summary>
        /// The property name is taken by BindableHelpers from a lambda over a new instance, so it
        /// follows the StartColor wrapper.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(BindableHelpers.GetPropertyName(() => new GradientStackLayout().StartColor), typeof(Color), typeof(GradientStackLayout), Color.Default);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(BindableHelpers.GetPropertyName(() => new GradientStackLayout().EndColor), typeof(Color), typeof(GradientStackLayout), Color.Default);

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }

        public GradientStackLayout()
        {
            
        }
    }
}
