/*
 * Holds, per loan type, the available amount, maximum term, ordinary rate and periodicity name,
 * and builds a term label from them.
 */
using SQLite;

namespace ebank.Models.Base
{
    public class LoanaAvailableAmounts
    {
        public int LOAN_LoanType_Id { get; set; }
        public string LoanType_Name { get; set; }
        public decimal AmountAvailable { get; set; }
        public float DefAvailability_MaximumTerm { get; set; }
        public float OrdinaryInterestRate { get; set; }
        public int LoanTypeOnlineServiceDefinition_AllowSinpePaymentMode { get; set; }

        public string PeriodicityName { get; set; }

        public string MaximumTerm {
            // In an en-US culture, 36 and "Months" give "36.00 Months"; a null name gives "36.00 "
            // with a trailing space.
            get { return  DefAvailability_MaximumTerm.ToString("N2") + " " + PeriodicityName; }
            
        }
    }
}
