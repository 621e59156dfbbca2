// Stand-in for Xamarin.Forms: where the host (see IHost.cs) is set; the app's code and the other stand-ins ask
// and notify through it.
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public static class Host
    {
        public static IHost Current { get; set; }

        public static Task<string> AskAsync(HostQuestion question)
        {
            return Current?.AskAsync(question) ?? Task.FromResult<string>(null);
        }

        public static void Notify(string kind, string text)
        {
            Current?.Notify(kind, text);
        }
    }
}
