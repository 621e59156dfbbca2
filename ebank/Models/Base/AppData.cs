/*
 * Application, version and user data; BaseCallInfo resolves it from App.Container.
 */
namespace ebank.Models.Base
{
    public class AppData
    {
        public AppInfo AppInfo { get; set; }
        public AppVersion AppVersionInfo { get; set; }
        public UserInformation UserInfo { get; set; }
    }
}
