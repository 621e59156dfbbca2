// Part of the Xamarin.Forms stand-in: how many items of a CollectionView can be selected.
namespace Xamarin.Forms
{
    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }
}
