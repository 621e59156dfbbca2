// Part of the Xamarin.Forms stand-in: iOS entry specifics (AdjustsFontSizeToFitWidth); stored, no effect.
namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static class Entry
    {
        public static readonly BindableProperty AdjustsFontSizeToFitWidthProperty = BindableProperty.Create("AdjustsFontSizeToFitWidth", typeof(bool),
            typeof(Entry), false);
    }
}
