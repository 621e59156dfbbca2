// Part of the Xamarin.Forms stand-in: a CSS style sheet; the XAML loader skips it.
namespace Xamarin.Forms.StyleSheets
{
    public sealed class StyleSheet
    {
    }
}
