/*
 * Response holding a list of banking account items, plus the SessionTag of the call.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class BankingAccountAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<BankingAccountItem> BankingAccountList { get; set; }
    }
}
