/*
 * Content page that stores a start and an end colour as bindable properties, both defaulting to
 * Color.Default; the shown code only stores these values, and NewsCarouselPage derives from it.
 */
using Xamarin.Forms;

namespace ebank.Views.Renderers
{
    public class GradientContentPage : ContentPage
    {
        /// <summary>
        /// Each property's registered name is taken by BindableHelpers from a lambda that builds a
        /// fresh instance.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(BindableHelpers.GetPropertyName(() => new GradientContentPage().StartColor), typeof(Color), typeof(GradientContentPage), Color.Default);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(BindableHelpers.GetPropertyName(() => new GradientContentPage().EndColor), typeof(Color), typeof(GradientContentPage), Color.Default);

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

        public GradientContentPage()
        {
        }
    }
}
