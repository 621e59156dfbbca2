/*
 * Server application settings: the parameter list, app name, eBank URL and a nullable integer
 * ServerApplicationInfo_UseGenericApp value.
 */
using System;
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class AppInfo
    {
        public List<APP_Parameter> AppParams { get; set; }
        public string ServerApplicationInfo_AppName { get; set; }
        public string ServerApplicationInfo_eBankURL { get; set; }
        public Int32? ServerApplicationInfo_UseGenericApp { get; set; }
    }
}
