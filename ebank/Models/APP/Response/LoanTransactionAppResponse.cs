/*
 * Response returning a list of loan operation transaction items. Nothing initializes SessionTag or
 * the list.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class LoanTransactionAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<LoanOperationTransactionItem> LoanTransactions { get; set; }
    }
}
