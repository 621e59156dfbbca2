/*
 * Credential pair of user name and password, both plain strings.
 */
namespace ebank.Models.Base
{
    public class Account
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
