// Part of the Xamarin.Forms stand-in: the alignment part of LayoutOptions.
namespace Xamarin.Forms
{
    public enum LayoutAlignment
    {
        Start = 0,
        Center = 1,
        End = 2,
        Fill = 3
    }
}
