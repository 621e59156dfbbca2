// Stand-in for Rg.Plugins.Popup.Contracts: IPopupAnimation, what PopupPage.Animation holds (nothing is animated here).
namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupAnimation
    {
    }
}
