// Part of the Xamarin.Forms stand-in: whether a ListView selects items.
namespace Xamarin.Forms
{
    public enum ListViewSelectionMode
    {
        None,
        Single
    }
}
