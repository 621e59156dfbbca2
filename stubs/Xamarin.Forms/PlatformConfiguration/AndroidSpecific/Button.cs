// Part of the Xamarin.Forms stand-in: Android button specifics (UseDefaultShadow); stored, no effect.
namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    public static class Button
    {
        public static readonly BindableProperty UseDefaultShadowProperty = BindableProperty.Create("UseDefaultShadow", typeof(bool), typeof(Button), false);
    }
}
