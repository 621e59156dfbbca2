/*
 * Response listing savings account items, with SessionTag and the list both null until set.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class SavingsAccountAppResponse: IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<SavingsAccountItem> Savings { get; set; }

    }
}
