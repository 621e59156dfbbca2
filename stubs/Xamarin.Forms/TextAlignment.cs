// Part of the Xamarin.Forms stand-in: the alignment of text.
namespace Xamarin.Forms
{
    public enum TextAlignment
    {
        Start,
        Center,
        End
    }
}
