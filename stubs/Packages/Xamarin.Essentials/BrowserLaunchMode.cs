// Stand-in for Xamarin.Essentials: BrowserLaunchMode (the host ignores it).
namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }
}
