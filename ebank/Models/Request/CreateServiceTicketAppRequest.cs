/*
 * Request for a new service ticket with an optional service type id, a description and a detail
 * text. SessionTag is created up front.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class CreateServiceTicketAppRequest
    {
        public CreateServiceTicketAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public int? CSRV_ServiceType_Id { get; set; }
        public string ServiceTicket_Description { get; set; }
        public string ServiceTicket_Detail { get; set; }


    }
}
