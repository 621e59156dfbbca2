/*
 * Sends a token secret key, with a flag asking for an email, under a SessionTag made at
 * construction.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class TokenActivationAppRequest
    {
        public TokenActivationAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public string SecretKey { get; set; }
        public bool SendEmail { get; set; }
    }
}
