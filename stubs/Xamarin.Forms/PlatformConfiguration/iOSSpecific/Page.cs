// Part of the Xamarin.Forms stand-in: iOS page specifics (UseSafeArea); stored, no effect.
using FormsElement = Xamarin.Forms.Page;

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);

        public static void SetUseSafeArea(BindableObject element, bool value)
        {
            element.SetValue(UseSafeAreaProperty, value);
        }

        public static IPlatformElementConfiguration<iOS, FormsElement> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsElement> config, bool value)
        {
            SetUseSafeArea(config.Element, value);
            return config;
        }
    }
}
