/*
 * Response pairing AppInfo with AppVersion details, plus the SessionTag of the call.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AppInfoResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public AppInfo AppInfo { get; set; }

        public AppVersion AppVersionInfo { get; set; }
    }
}
