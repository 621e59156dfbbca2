/*
 * Response reporting whether the app is online and an OnlineDate, with the SessionTag.
 */
using System;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AppStatusResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public bool IsOnline { get; set; }

        public DateTime OnlineDate { get; set; }
    }
}
