/*
 * Login result carrying the customer id, access and refresh tokens, the ExpiresIn value, user data
 * and a company short name.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class LoginAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public int CustomerId { get; set; }
        public string AccessToken { get; set; }
        public int ExpiresIn { get; set; }
        public string RefreshToken { get; set; }
        /// <summary>
        /// Defaults to "bearer" when no value is assigned.
        /// </summary>
        public string TokenType { get; set; } = "bearer";
        public UserInformation UserData { get; set; }
        public string CompanyShortName { get; set; }
    }
}
