// Part of the Xamarin.Forms stand-in: a CSS style sheet; kept in its dictionary, its rules are not applied.
namespace Xamarin.Forms.StyleSheets
{
    public sealed class StyleSheet
    {
        public string Text { get; set; }
    }
}
