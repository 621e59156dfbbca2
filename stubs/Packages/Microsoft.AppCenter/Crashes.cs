// Stand-in for Microsoft.AppCenter.Crashes: Crashes.TrackError only records the call (see AppCenterLog).
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            AppCenterLog.Record("Crashes.TrackError", exception?.GetType().Name + ": " + exception?.Message);
        }
    }
}
