// Stand-in for Xamarin.Essentials: AppInfo (settable here so the host can name the package).
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName { get; set; } = "com.ebank.app";
    }
}
