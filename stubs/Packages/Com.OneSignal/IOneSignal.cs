// Stand-in for Com.OneSignal.Abstractions: IOneSignal, the members of OneSignal.Current the app calls.
using System.Collections.Generic;

namespace Com.OneSignal.Abstractions
{
    public interface IOneSignal
    {
        void SendTags(IDictionary<string, string> tags);
    }
}
