// Stand-in for Xamarin.Essentials: Connectivity. Reports Internet; the host or a test may set NetworkAccess
// (not settable in Essentials) to play a lost connection, which raises ConnectivityChanged.
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        private static NetworkAccess _networkAccess = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public static NetworkAccess NetworkAccess
        {
            get => _networkAccess;
            set
            {
                if (_networkAccess != value)
                {
                    _networkAccess = value;
                    ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
                }
            }
        }
    }
}
