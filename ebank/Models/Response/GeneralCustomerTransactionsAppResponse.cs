/*
 * Response listing customer transaction items, with SessionTag and the list null until assigned.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class GeneralCustomerTransactionsAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<TransactionItem> Transactions { get; set; }
    }
}
