/*
 * Response holding the list of payment modes together with the call's SessionTag.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class DataPaymentModeAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<PaymentModeItem> PaymentModeList { get; set; }
    }
}
