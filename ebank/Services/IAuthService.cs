/*
 * Contract for persisting a user name and password pair.
 */
namespace ebank.Services
{
    public interface IAuthService
    {
        void SaveLogin(string user, string password);
    }
}
