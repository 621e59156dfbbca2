/*
 * Response listing loan application payment mode items, the same item type that
 * LoanApplicationPaymentModeAppRequest sends.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class LoanApplicationPaymentModeAppResponse: IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<LoanApplicationPaymentModeItem> LoanApplicationPaymentModeList { get; set; }
    }
}
