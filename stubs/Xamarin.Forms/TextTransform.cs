// Part of the Xamarin.Forms stand-in: the case a text is shown in.
namespace Xamarin.Forms
{
    public enum TextTransform
    {
        None,
        Default,
        Uppercase
    }
}
