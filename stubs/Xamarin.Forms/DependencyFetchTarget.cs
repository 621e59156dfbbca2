// Part of the Xamarin.Forms stand-in: whether DependencyService.Get shares one instance or makes a new one.
namespace Xamarin.Forms
{
    public enum DependencyFetchTarget
    {
        GlobalInstance,
        NewInstance
    }
}
