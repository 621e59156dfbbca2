/*
 * Request carrying a loan application item and its additional info, a net amount, a
 * keep-selected-quota flag and a process type string. Only SessionTag is initialized, so both
 * nested objects start null.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class LoanApplicationAppRequest
    {
        public LoanApplicationAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }

        public BaseCallInfo SessionTag { get; set; }
        public LoanApplicationItem LOANA_LoanApplication { get; set; }
    
        public LoanApplicationAdditionalInfo LOANA_LoanApplicationAdditionalInfo { get; set; }
        public decimal NetAmount { get; set; }
        public bool KeepSelectedQuota { get; set; }
        public string ProcessType { get; set; }
    }
}
