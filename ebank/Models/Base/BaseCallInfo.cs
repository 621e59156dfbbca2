/*
 * Shared call data: success flag, message, token and validation messages. The constructor fills
 * AppVersionID from the container's AppData, or 0 when there is no container or no version info.
 * It fills CustomerID from Settings and starts Validations as an empty list.
 */
using System.Collections.Generic;
using ebank.Helpers;

namespace ebank.Models.Base
{
    public class BaseCallInfo
    {
        public BaseCallInfo()
        {
            Validations = new List<string>();
            AppVersionID = App.Container?.Resolve<AppData>().AppVersionInfo?.APP_ServerApplicationVersion_Id ?? 0;
            CustomerID = Settings.ApiCustomerID;
        }
        public bool IsSuccessFull { get; set; }
        public string Message { get; set; }
        public int AppVersionID { get; set; }
        public int CustomerID { get; set; }
        public string Token { get; set; }
        public List<string> Validations { get; set; }
    }
}
