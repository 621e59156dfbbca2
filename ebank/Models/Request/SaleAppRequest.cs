/*
 * Request pairing a SaleAction with a day count and an invoice id, with SessionTag created in the
 * constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class SaleAppRequest
    {
        public SaleAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public SaleAction Action { get; set; }
        public int Days { get; set; }
        public long SALE_Invoice_Id { get; set; }
    }
}
