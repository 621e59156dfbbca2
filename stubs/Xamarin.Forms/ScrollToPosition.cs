// Part of the Xamarin.Forms stand-in: where an item scrolled to ends up.
namespace Xamarin.Forms
{
    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }
}
