/*
 * Gathers the inputs and results of a savings withdrawal: source account and its type, destination
 * bank account, payment mode, capital and interest amounts, interest visibility, observations, and
 * the CalculateSavingsAppResponse.
 */
using ebank.Models.Response;

namespace ebank.Models.Base
{
    public class SavingsWithdrawalCalculations
    {
        public SavingsAccountItem FromSavingSelected { get; set; }
        public SavingAccountTypeItem SavingType { get; set; }
        public BankingAccountItem BankingAccountSelected { get; set; }
        public PaymentModeItem PaymentModeSelected { get; set; }
        public decimal TransactionAmount { get; set; }
        public decimal InterestAmount { get; set; }
        public bool IsInterestBalanceVisible { get; set; }
        public string Observations { get; set; }
        public CalculateSavingsAppResponse calculateSavingsAppResponse { get; set; }
    }
}
