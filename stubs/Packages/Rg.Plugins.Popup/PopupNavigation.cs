// Stand-in for Rg.Plugins.Popup.Services: PopupNavigation.Instance.
using Rg.Plugins.Popup.Contracts;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }
}
