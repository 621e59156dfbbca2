// Part of the Xamarin.Forms stand-in: GroupableItemsView, an items view whose source may be a list of groups.
namespace Xamarin.Forms
{
    public class GroupableItemsView : SelectableItemsView
    {
    }
}
