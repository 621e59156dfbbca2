/*
 * Holds TeledolarSinpeCalculations plus the account's total tax and total amount to refund.
 */
namespace ebank.Models.Base
{
    public class SavingsAccountBalance
    {
        public TeledolarSinpeCalculations TELEDOLAR_SinpeCalculations { get; set; }
        public decimal SavingsAccount_TotalAmountTax { get; set; }
        public decimal TotalAmountToRefund { get; set; }
    }
}
