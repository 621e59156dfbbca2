using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Response
{
    public class SaleAppResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<SaleInvoice> SaleInvoiceList { get; set; }
        public string InvoiceData { get; set; }
    }
}
