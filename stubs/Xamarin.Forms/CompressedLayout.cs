// Part of the Xamarin.Forms stand-in: CompressedLayout.IsHeadless (a rendering hint; stored only).
namespace Xamarin.Forms
{
    public static class CompressedLayout
    {
        public static readonly BindableProperty IsHeadlessProperty = BindableProperty.Create("IsHeadless", typeof(bool), typeof(CompressedLayout), false);
    }
}
