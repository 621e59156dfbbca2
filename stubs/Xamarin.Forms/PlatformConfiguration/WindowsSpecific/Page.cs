// Part of the Xamarin.Forms stand-in: the Windows page specifics namespace (imported by the app, nothing of it used).
namespace Xamarin.Forms.PlatformConfiguration.WindowsSpecific
{
    public static class Page
    {
    }
}
