/*
 * Response wrapping a SecurityParameters object as Params, plus the SessionTag.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class PasswordPolicyAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public SecurityParameters Params { get; set; }
    }
}
