// Part of the Xamarin.Forms stand-in: ItemsLayout, a list or grid arrangement of items.
namespace Xamarin.Forms
{
    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        protected ItemsLayout(ItemsLayoutOrientation orientation)
        {
            Orientation = orientation;
        }

        public ItemsLayoutOrientation Orientation { get; }
    }
}
