// Part of the Xamarin.Forms stand-in: CollectionView, a view per item of ItemsSource.
namespace Xamarin.Forms
{
    public class CollectionView : GroupableItemsView
    {
    }
}
