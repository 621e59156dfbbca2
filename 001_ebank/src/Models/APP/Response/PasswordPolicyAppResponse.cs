using ebank.Models.Base;

namespace ebank.Models.Response
{
    public class PasswordPolicyAppResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public SecurityParameters Params { get; set; }
    }
}
