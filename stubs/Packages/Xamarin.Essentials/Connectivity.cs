// Stand-in for Xamarin.Essentials: Connectivity. Reports Internet.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        /// <summary>
        /// Always Internet here; Xamarin.Essentials reports the device's current network access
        /// instead.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
