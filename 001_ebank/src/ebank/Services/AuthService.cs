using Xamarin.Essentials;

namespace ebank.Services
{
    public class AuthService : IAuthService
    {
        public void SaveLogin(string user, string password)
        {
            Preferences.Set("AuthUser", user);
            Preferences.Set("AuthPassword", password);
        }
    }
}
