/*
 * Response for customer service tickets: a ticket list, service types, several id fields, and a
 * single ServiceTicket with its ServiceTicketTH entries.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CustomerServiceTicketAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<CustomerServiceTicketItem> CustomerServiceTickets { get; set; }

        public List<CustomerServiceType> ServiceTypes { get; set; }

        public int PERS_Entity_Id { get; set; }

        public int CSRV_ServiceAgentCategory_Id { get; set; }

        public int SYS_ProcessingType_Id { get; set; }

        public int DATA_CustomerRequestMode_id { get; set; }

        /// <summary>
        /// The fully qualified names refer to the same ebank.Models.Base types imported above, so
        /// ServiceTicket has the same type as the items in CustomerServiceTickets.
        /// </summary>
        public ebank.Models.Base.CustomerServiceTicketItem ServiceTicket { get; set; }

        public List<ebank.Models.Base.CustomerServiceTicketTH> ServiceTicketTH { get; set; }
    }

}
