// Stand-in for Com.OneSignal: OneSignal.Current, the push-notification client; it records the calls, nothing more.
namespace Com.OneSignal
{
    public static class OneSignal
    {
        public static Abstractions.IOneSignal Current { get; } = new RecordingOneSignal();
    }
}
