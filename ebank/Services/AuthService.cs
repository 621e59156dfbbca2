/*
 * Saves login credentials: the user name goes to Preferences, the password to SecureStorage, and
 * any Preferences entry under the password key is then removed.
 */
using Xamarin.Essentials;

namespace ebank.Services
{
    public class AuthService : IAuthService
    {
        public void SaveLogin(string user, string password)
        {
            Preferences.Set("AuthUser", user);
            SecureStorage.SetAsync("AuthPassword", password).GetAwaiter().GetResult();
            Preferences.Remove("AuthPassword");
        }
    }
}
