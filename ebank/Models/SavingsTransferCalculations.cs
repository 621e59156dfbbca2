/*
 * Holds the state of a transfer between two savings accounts: source and target accounts, amount,
 * commission, detail text, resulting capital and interest balances, and flags that mark which
 * parts apply.
 */
using ebank.Models.Base;
using ebank.Models.Response;

namespace ebank.Models
{
    public class SavingsTransferCalculations
    {
        public SavingsAccountItem FromSavingSelected { get; set; }

        public SavingsAccountItem ToSavingSelected { get; set; }

        public decimal TransactionAmount { get; set; }

        public decimal CommissionAmount { get; set; }

        public string TransferDetail { get; set; }

        public decimal FromNewCapitalBalance { get; set; }
        public decimal ToNewCapitalBalance { get; set; }

        public decimal NewInterestBalance { get; set; }
        public decimal RetainInterestBalance { get; set; }
        public decimal ToNewInterestBalance { get; set; }

        public decimal InterestAmountTransaction { get; set; }

        /// <summary>
        /// Keeps the whole calculation response, so its SinpeTotal and balances stay reachable from
        /// the transfer.
        /// </summary>
        public CalculateSavingsAppResponse WithdrawalCalculations { get; set; }

        public SavingAccountTypeItem SavingType { get; set; }
        /// <summary>
        /// These three flags are set alongside the amounts, but nothing here links them to the
        /// amounts, so keep the two in step when changing either.
        /// </summary>
        public bool InterestEnabled { get; set; }
        public bool CommisionAmountEnabled { get; set; }
        public bool RetainInterestEnabled { get; set; }
    }
}
