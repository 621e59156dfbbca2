/*
 * Request for agenda lookups by date, with optional site, service type and professional ids and
 * the long ids of an agenda template and an agenda entry.
 */
using System;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class AgendaAppRequest
    {
        public AgendaAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public DateTime CurrentDate { get; set; }
        /// <summary>
        /// Nullable ids let a request leave any of these three unset.
        /// </summary>
        public int? BKNG_Site_Id { get; set; }
        public int? BKNG_ServiceType_Id { get; set; }
        public int? BKNG_Professional_Id { get; set; }
        public long BKNG_ServiceTypeAgendaTemplate_Id { get; set; }
        public long BKNG_ServiceTypeAgenda_Id { get; set; }

    }
}
