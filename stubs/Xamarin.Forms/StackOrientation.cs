// Part of the Xamarin.Forms stand-in: the direction a StackLayout stacks.
namespace Xamarin.Forms
{
    public enum StackOrientation
    {
        Vertical,
        Horizontal
    }
}
