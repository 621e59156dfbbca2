// Part of the Xamarin.Forms stand-in: plain text or HTML.
namespace Xamarin.Forms
{
    public enum TextType
    {
        Text,
        Html
    }
}
