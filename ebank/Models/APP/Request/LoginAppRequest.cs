/*
 * Login request holding a grant type, password, refresh token and user identifiers. SessionTag is
 * created in the constructor, so it is not null on a new instance.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class LoginAppRequest
    {
        public LoginAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public string GrantType { get; set; }
        public string Password { get; set; }
        public string RefreshToken { get; set; }
        public string UserAccessCode { get; set; }
        public int UserID { get; set; }
        public string UserName { get; set; }
    }
}
