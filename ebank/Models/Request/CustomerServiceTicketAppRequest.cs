/*
 * Request referencing an existing service ticket by long id together with a comment text.
 * SessionTag is created in the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class CustomerServiceTicketAppRequest
    {
        public CustomerServiceTicketAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public long CSRV_ServiceTicket_Id { get; set; }
        public string ServiceTicketComment { get; set; }

    }
}
