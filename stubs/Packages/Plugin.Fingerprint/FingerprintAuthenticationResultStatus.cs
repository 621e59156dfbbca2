// Stand-in for Plugin.Fingerprint.Abstractions: FingerprintAuthenticationResultStatus.
namespace Plugin.Fingerprint.Abstractions
{
    /// <summary>
    /// Fewer statuses than the plugin's enum.
    /// </summary>
    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        Failed,
        Canceled
    }
}
