// Part of the Xamarin.Forms stand-in: GroupableItemsView, the base of CollectionView (no grouping here).
namespace Xamarin.Forms
{
    public class GroupableItemsView : SelectableItemsView
    {
    }
}
