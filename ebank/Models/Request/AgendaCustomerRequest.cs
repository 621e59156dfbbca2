/*
 * Request naming one agenda entry by long id with an optional cancellation reason id. SessionTag
 * is created in the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class AgendaCustomerRequest
    {
        public AgendaCustomerRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public long BKNG_ServiceTypeAgenda_Id { get; set; }
        public int? BKNG_CancellationReason_Id { get; set; }
    }
}
