/*
 * Request naming an app by string, with a SessionTag created when the request is constructed.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class AppInfoRequest
    {
        public AppInfoRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public string AppName { get; set; }
    }
}
