// Stand-in for Xamarin.Essentials: Clipboard, kept in memory. Setting it tells the host (notice "clipboard" with the
// text); the host puts text there (the user's paste) with SetTextAsync too.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        private static string _text;

        public static bool HasText => !string.IsNullOrEmpty(_text);

        public static Task SetTextAsync(string text)
        {
            _text = text;
            Host.Notify("clipboard", text);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync() => Task.FromResult(_text);
    }
}
