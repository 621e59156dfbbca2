// Stand-in for Microsoft.AppCenter (not a type of the package): the calls the app made to AppCenter, recorded in
// order as "Member: details".
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenterLog
    {
        private static readonly List<string> Recorded = new List<string>();

        internal static void Record(string member, string details)
        {
            lock (Recorded)
            {
                Recorded.Add(member + ": " + details);
            }
        }
    }
}
