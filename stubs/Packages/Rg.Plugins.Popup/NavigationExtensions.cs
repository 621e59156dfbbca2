// Stand-in for Rg.Plugins.Popup.Extensions: the INavigation extensions onto PopupNavigation.Instance (the app only
// imports the namespace).
namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
    }
}
