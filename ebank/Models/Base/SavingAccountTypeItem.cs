/*
 * Savings account type with its online service rules. These cover what the customer may do: open
 * accounts, change the monthly amount, send or receive transfers, and request capital or interest
 * withdrawals. They also hold the monthly amount mode and its float limits, and three conditional
 * checks, each with a title and a check-box label. Permissions and checks are ints, not bools.
 */
using System;

namespace ebank.Models.Base
{
    public class SavingAccountTypeItem
    {
        /// <summary>
        /// The type ID and currency ID are nullable; the int fields default to 0 on a new instance.
        /// </summary>
        public Int32? SAV_SavingsAccountType_Id { get; set; }
        public string SavingsAccountType_Name { get; set; }
        public int SavingsAccountType_Active { get; set; }
        public Int32? DATA_CurrencyType_Id { get; set; }
        public int SavingsOnlineServiceDefinition_AllowAccountOpening { get; set; }
        public int SavingsOnlineServiceDefinition_AllowMonthlyAmountChange { get; set; }
        public int SavingsOnlineServiceDefinition_AllowTransferFundsToAnotherAccount { get; set; }
        public int SavingsOnlineServiceDefinition_AllowReceiveFundsFromAnotherAccount { get; set; }
        public int SavingsOnlineServiceDefinition_AllowWithdrawalRequest { get; set; }
        public int SavingsOnlineServiceDefinition_AllowInterestWithdrawalRequest { get; set; }
        public string SavingsOnlineServiceDefinition_MonthlyAmountMode { get; set; }
        /// <summary>
        /// Because these limits are float, they fit IsValidRangeRule's float limits, which float
        /// values are checked against directly.
        /// </summary>
        public float SavingsOnlineServiceDefinition_MonthlyAmountMinimum { get; set; }
        public float SavingsOnlineServiceDefinition_MonthlyAmountMaximum { get; set; }
        public int SavingsOnlineServiceDefinition_ConditionalCheck01 { get; set; }
        public string SavingsOnlineServiceDefinition_ConditionalCheck01Title { get; set; }
        public string SavingsOnlineServiceDefinition_ConditionalCheck01CheckLabel { get; set; }
        public int SavingsOnlineServiceDefinition_ConditionalCheck02 { get; set; }
        public string SavingsOnlineServiceDefinition_ConditionalCheck02Title { get; set; }
        public string SavingsOnlineServiceDefinition_ConditionalCheck02CheckLabel { get; set; }
        public int SavingsOnlineServiceDefinition_ConditionalCheck03 { get; set; }
        public string SavingsOnlineServiceDefinition_ConditionalCheck03Title { get; set; }
        public string SavingsOnlineServiceDefinition_ConditionalCheck03CheckLabel { get; set; }
    }
}
