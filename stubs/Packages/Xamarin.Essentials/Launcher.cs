// Stand-in for Xamarin.Essentials: Launcher. Opening an URI tells the host (notice "openuri" with the URI);
// opening a file tells it too (notice "launch" with the file's full path). Every URI can be opened.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(true);

        public static Task OpenAsync(string uri)
        {
            Host.Notify("openuri", uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.ToString());

        public static Task OpenAsync(OpenFileRequest request)
        {
            Host.Notify("launch", request.File?.FullPath);
            return Task.CompletedTask;
        }

        public static async Task<bool> TryOpenAsync(string uri)
        {
            await OpenAsync(uri);
            return true;
        }

        public static Task<bool> TryOpenAsync(Uri uri) => TryOpenAsync(uri.ToString());
    }
}
