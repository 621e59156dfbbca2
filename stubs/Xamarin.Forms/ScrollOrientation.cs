// Part of the Xamarin.Forms stand-in: the direction a ScrollView scrolls.
namespace Xamarin.Forms
{
    public enum ScrollOrientation
    {
        Vertical,
        Horizontal
    }
}
