/*
 * Sale operations: list invoices or fetch one invoice's detail.
 */
namespace ebank.Models.Base
{
    public enum SaleAction
    {
        GetInvoices,
        GetInvoiceDetail
    }
}
