/*
 * Savings account as listed for the customer, usable wherever an IBaseAccount is expected. It
 * carries capital, interest and available balances, the monthly collection amount, interest
 * display settings, withdrawal policy details, SINPE payment settings with conditional check
 * texts, the currency code, profile, transfer status, and the balance both as text and as a
 * decimal.
 */
using System;
using ebank.Models.Transfers;

namespace ebank.Models.Base
{
    public class SavingsAccountItem : IBaseAccount
    {
        public int SAV_SavingsAccount_Id { get; set; }
        public int SAV_SavingsAccountType_Id { get; set; }
        public string SavingsAccount_Number { get; set; }
        public string SavingsAccount_Name { get; set; }
        public string SavingsAccountType_Name { get; set; }
        public decimal SavingsAccount_CapitalBalance { get; set; }
        public decimal SavingsAccount_InterestBalance { get; set; }
        public decimal SavingsAccount_AvailableBalance { get; set; }
        public decimal SavingsAccountCollect_MonthlyAmount { get; set; }
        public string PercentageorAmountTitle { get; set; }
        public bool ShowInterestBalance { get; set; }
        public string SavingsAccountTypeInterestInfo_AccumulationMode { get; set; }
        public string SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod { get; set; }
        public DateTime? SavingsAccountTypeWithdrawalPolicy_BeforeDate { get; set; }
        /// <summary>
        /// An int, not a bool, like the Allow fields of SavingAccountTypeItem.
        /// </summary>
        public int SavingsOnlineServiceDefinition_AllowSinpePaymentMode { get; set; }
        public string SavingsOnlineServiceDefinition_SinpeConditionalCheckTitle { get; set; }
        public string SavingsOnlineServiceDefinition_SinpeConditionalCheckLabel { get; set; }
        public string Currency_Code { get; set; }
        /// <summary>
        /// The text and decimal forms of the balance are separate properties that are set
        /// independently.
        /// </summary>
        public string SavingsAccount_Balance { get; set; }
        public decimal SavingsAccount_Balance_Value { get; set; }
        /// <summary>
        /// CustomerProfile describes this as the value compared with the signed-in customer's
        /// User_ProfileId.
        /// </summary>
        public int ProfileId { get; set; }
        public string AccountTransferStatus { get; set; }
    }
}
