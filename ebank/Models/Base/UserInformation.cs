/*
 * The signed-in user's id, names, email, expired-password flag and the secret key ValidateToken
 * reads to check one-time codes.
 */
namespace ebank.Models.Base
{
    public class UserInformation
    {
        public int UserID { get; set; }
        public string LoginName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public bool ExpiredPassword { get; set; }
        public string TFA_SecretKey { get; set; }
    }
}
