// Part of the Xamarin.Forms stand-in: how a FlyoutPage shows its flyout.
namespace Xamarin.Forms
{
    public enum FlyoutLayoutBehavior
    {
        Default
    }
}
