// Part of the Xamarin.Forms stand-in: how an items view scrolls when its items change.
namespace Xamarin.Forms
{
    public enum ItemsUpdatingScrollMode
    {
        KeepItemsInView,
        KeepLastItemInView
    }
}
