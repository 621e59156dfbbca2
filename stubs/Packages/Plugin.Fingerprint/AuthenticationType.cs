// Stand-in for Plugin.Fingerprint.Abstractions: AuthenticationType, the kind of biometric reader.
namespace Plugin.Fingerprint.Abstractions
{
    public enum AuthenticationType
    {
        None,
        Fingerprint,
        Face
    }
}
