// Part of the Xamarin.Forms stand-in: the direction of an items layout.
namespace Xamarin.Forms
{
    public enum ItemsLayoutOrientation
    {
        Vertical,
        Horizontal
    }
}
