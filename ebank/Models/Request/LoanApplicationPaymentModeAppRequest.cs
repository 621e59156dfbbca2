/*
 * Request tying a payment mode item to a loan application id, with the net disbursement amount and
 * an integer operation code. IsSinpePaymentMode is an int, not a bool.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class LoanApplicationPaymentModeAppRequest
    {
        public LoanApplicationPaymentModeAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public long LOANA_LoanApplication_Id { get; set; }
        public decimal DisbursmentNetAmount { get; set; }
        public LoanApplicationPaymentModeItem PaymentMode { get; set; }
        public int Operation { get; set; }
        public int IsSinpePaymentMode { get; set; }

    }
}
