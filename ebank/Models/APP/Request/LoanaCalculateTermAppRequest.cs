/*
 * Carries the inputs for a loan term request: loan type, principal, annual rate and payment
 * periodicity. SessionTag is created in the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;
namespace ebank.Models.Request
{
    public class LoanaCalculateTermAppRequest
    {
        public LoanaCalculateTermAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }

        public int LOAN_LoanType_Id { get; set; }
        public decimal Principal { get; set; }
        public float LoanApplication_AnnualnterestRate { get; set; }
        public decimal LoanPaymentPeriodicity { get; set; }
    }
}
