// Stand-in for Microsoft.AppCenter (not a type of the package): the calls the app made to AppCenter, recorded in
// order as "Member: details", for the host and the tests to read.
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenterLog
    {
        private static readonly List<string> Recorded = new List<string>();

        public static IReadOnlyList<string> Calls
        {
            get
            {
                lock (Recorded)
                {
                    return Recorded.ToArray();
                }
            }
        }

        public static void Clear()
        {
            lock (Recorded)
            {
                Recorded.Clear();
            }
        }

        internal static void Record(string member, string details)
        {
            lock (Recorded)
            {
                Recorded.Add(member + ": " + details);
            }
        }
    }
}
