/*
 * Response returning a SecretValue string alongside the SessionTag.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{

    public class TokenActivationAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public string SecretValue { get; set; }
    }
}
