/*
 * Label that stores bindable start and end colours, both defaulting to Color.Default, read and
 * written through the StartColor and EndColor wrappers.
 */
using Xamarin.Forms;

namespace ebank.Views.Renderers
{
    public class GradientLabel : Label
    {

        /// <summary>
        /// Names are obtained by passing BindableHelpers a lambda over a new instance, as the other
        /// gradient types do.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
           BindableProperty.Create(BindableHelpers.GetPropertyName(() => new GradientLabel().StartColor), typeof(Color), typeof(GradientLabel), Color.Default);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(BindableHelpers.GetPropertyName(() => new GradientLabel().EndColor), typeof(Color), typeof(GradientLabel), Color.Default);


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

        public GradientLabel()
        {

        }

    }
}
