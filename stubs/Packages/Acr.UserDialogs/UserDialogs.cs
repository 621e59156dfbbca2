// Stand-in for Acr.UserDialogs: UserDialogs.Instance, the IUserDialogs the app uses (settable, as in the package).
namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new HostUserDialogs();
    }
}
