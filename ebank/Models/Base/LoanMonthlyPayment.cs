/*
 * Groups a monthly payment's amounts, all non-nullable decimals that default to 0, with a list of
 * monthly fee types that stays null until it is assigned.
 */
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class LoanMonthlyPayment
    {
        public decimal MonthlyPaymentFlat { get; set; }
        public decimal MonthlyPaymentAdditionalFeeAmount { get; set; }
        public decimal MonthlyPayment { get; set; }
        public decimal LOAN_LoanOperationAdditionalAmortizationAmount { get; set; }
        public List<LoanTypeMonthlyFeeType> MonthlyFees { get; set; }
    }
}
