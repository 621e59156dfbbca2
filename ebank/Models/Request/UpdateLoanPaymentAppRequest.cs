/*
 * Sends a list of loan payment items for one loan application id, with a SessionTag made in the
 * constructor.
 */
using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class UpdateLoanPaymentAppRequest
    {
        public UpdateLoanPaymentAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public long LOANA_LoanApplication_Id { get; set; }
        public List<LoanPaymentInformationItem> LoanPaymentList { get; set; }
    }
}
