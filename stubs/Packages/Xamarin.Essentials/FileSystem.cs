// Stand-in for Xamarin.Essentials: FileSystem's folders. The host sets AppDataDirectory (where Preferences and
// SecureStorage keep their JSON files); the default is a temp folder of this process. Both folders are created when read.
using System;
using System.Diagnostics;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        private static string _appDataDirectory;
        private static string _cacheDirectory;

        public static string AppDataDirectory
        {
            get => Ensure(_appDataDirectory ?? Path.Combine(Path.GetTempPath(), "ebank-appdata-" + Process.GetCurrentProcess().Id));
            set => _appDataDirectory = value;
        }

        public static string CacheDirectory
        {
            get => Ensure(_cacheDirectory ?? Path.Combine(AppDataDirectory, "cache"));
            set => _cacheDirectory = value;
        }

        private static string Ensure(string folder)
        {
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
