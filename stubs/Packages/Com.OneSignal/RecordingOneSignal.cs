// Stand-in for Com.OneSignal: the implementation behind OneSignal.Current; records each call as
// "SendTags: key=value, ...".
using System.Collections.Generic;
using System.Linq;
using Com.OneSignal.Abstractions;

namespace Com.OneSignal
{
    public sealed class RecordingOneSignal : IOneSignal
    {
        private static readonly List<string> Recorded = new List<string>();

        public void SendTags(IDictionary<string, string> tags)
        {
            lock (Recorded)
            {
                Recorded.Add("SendTags: " + string.Join(", ", (tags ?? new Dictionary<string, string>()).Select(t => t.Key + "=" + t.Value)));
            }
        }
    }
}
