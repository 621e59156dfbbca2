/*
 * Response carrying the savings transaction items for a history query. The list is null until
 * assigned.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class SavingHistoryAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<SavingTransactionItem> SavingHistory { get; set; }
    }
}
