// Part of the Xamarin.Forms stand-in: MasterDetailPage, the older name of FlyoutPage (Master = Flyout).
namespace Xamarin.Forms
{
    public class MasterDetailPage : FlyoutPage
    {
        public Page Master
        {
            get => Flyout;
            set => Flyout = value;
        }
    }
}
