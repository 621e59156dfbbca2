/*
 * Holds the loan type, periodicity and principal for a new loan application. The constructor
 * creates SessionTag, so it is not null on a fresh instance.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class CreateLoanApplicationAppRequest
    {
        public CreateLoanApplicationAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }

        public BaseCallInfo SessionTag { get; set; }

        public int LOAN_LoanType_Id { get; set; }
        public int DEDU_Periodicity_Id { get; set; }//loanTermPeriodicity
        public decimal Principal { get; set; }
    }
}
