/*
 * Response listing e-commerce customer transactions alongside the SessionTag of the call.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CustomerTransactionsB2BAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<ECommerceCustomerTransaction> Transactions { get; set; }

    }
}
