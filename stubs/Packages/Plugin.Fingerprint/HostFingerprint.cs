// Stand-in for Plugin.Fingerprint: the reader behind CrossFingerprint.Current: always available, of fingerprint type.
// A reading asks the host (HostQuestionKind.Fingerprint, Title/Message = the request's title and reason,
// Buttons "ok", "fail"): "ok" authenticates, any other answer fails, null (cancelled) is Canceled.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;

namespace Plugin.Fingerprint
{
    internal sealed class HostFingerprint : IFingerprint
    {
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(true);

        public Task<AuthenticationType> GetAuthenticationTypeAsync() => Task.FromResult(AuthenticationType.Fingerprint);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancelToken = default)
        {
            var answer = await Host.AskAsync(new HostQuestion
            {
                Kind = HostQuestionKind.Fingerprint,
                Title = authRequestConfig?.Title,
                Message = authRequestConfig?.Reason,
                Buttons = new[] { "ok", "fail" }
            });
            if (answer == null)
            {
                return new FingerprintAuthenticationResult(FingerprintAuthenticationResultStatus.Canceled, "Cancelado");
            }
            return answer.Trim().ToLowerInvariant() == "ok"
                ? new FingerprintAuthenticationResult(FingerprintAuthenticationResultStatus.Succeeded, null)
                : new FingerprintAuthenticationResult(FingerprintAuthenticationResultStatus.Failed, "Huella no reconocida");
        }
    }
}
