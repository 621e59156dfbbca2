// Stand-in for Plugin.Fingerprint.Abstractions: FingerprintAuthenticationResult.
namespace Plugin.Fingerprint.Abstractions
{
    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResult(FingerprintAuthenticationResultStatus status, string errorMessage)
        {
            Status = status;
            ErrorMessage = errorMessage;
        }

        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public FingerprintAuthenticationResultStatus Status { get; }
        public string ErrorMessage { get; }
    }
}
