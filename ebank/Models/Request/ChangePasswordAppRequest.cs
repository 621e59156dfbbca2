/*
 * Request carrying only the new password string, with SessionTag created in the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class ChangePasswordAppRequest
    {
        public ChangePasswordAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public string NewPassword { get; set; }
    }
}
