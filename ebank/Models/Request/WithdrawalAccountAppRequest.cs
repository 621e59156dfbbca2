/*
 * Describes a withdrawal from a savings account: the source account object, capital and interest
 * amounts, the balance before and after, an optional payment mode and banking account, the terms
 * acceptance flag and observations.
 */
using System;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class WithdrawalAccountAppRequest
    {
        public WithdrawalAccountAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public SavingsAccountItem FromSAV_SavingsAccount { get; set; }
        public decimal CapitalAmount { get; set; }
        public decimal InterestAmount { get; set; }
        public decimal SavingsAccount_CapitalBalance { get; set; }
        public decimal NewSavingsAccount_CapitalBalance { get; set; }
        public Int32? DATA_PaymentMode_Id { get; set; }
        public Int64? PERS_BankingAccount_ID { get; set; }
        public bool IsTermConditionChecked { get; set; }
        public string Observations { get; set; }
        /// <summary>
        /// Raw fee-calculation JSON, held as a TransactionResponse so every field passes through as
        /// received.
        /// </summary>
        public TransactionResponse TeledolarSINPECalculation { get; set; }
    }
}
