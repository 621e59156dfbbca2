/*
 * Response listing sale invoices and carrying invoice data as a single string in InvoiceData.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class SaleAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<SaleInvoice> SaleInvoiceList { get; set; }
        public string InvoiceData { get; set; }
    }
}
