// Stand-in for Microsoft.AppCenter.Analytics: Analytics.TrackEvent only records the call (see AppCenterLog); the app
// imports the namespace only.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            AppCenterLog.Record("Analytics.TrackEvent", name + details);
        }
    }
}
