// Stand-in for Plugin.Fingerprint: CrossFingerprint.Current, the fingerprint reader, answered by the host's user.
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new HostFingerprint();
    }
}
