// Stand-in for Xamarin.Essentials: Browser. Opening a page tells the host (notice "openuri" with the URI).
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            Host.Notify("openuri", uri);
            return Task.CompletedTask;
        }
    }
}
