// Part of the Xamarin.Forms stand-in: CompressedLayout.IsHeadless (a rendering hint; stored only).
namespace Xamarin.Forms
{
    public static class CompressedLayout
    {
        public static readonly BindableProperty IsHeadlessProperty = BindableProperty.Create("IsHeadless", typeof(bool), typeof(CompressedLayout), false);

        public static bool GetIsHeadless(BindableObject bindable)
        {
            return (bool)bindable.GetValue(IsHeadlessProperty);
        }

        public static void SetIsHeadless(BindableObject bindable, bool value)
        {
            bindable.SetValue(IsHeadlessProperty, value);
        }
    }
}
