/*
 * Carries a loan type's settings for online requests: flags stored as nullable integers, labels
 * and notes for up to three conditional checks, payment-by-savings transaction types, payment mode
 * and audit stamps. Its only logic is ShowSwitchMonthlyOrTermSection, which reads two section
 * flags so a consumer can tell whether the monthly-payment and term sections are both enabled.
 */
using System;
namespace ebank.Models.Base
{
    public class LoanTypeOnlineServiceDefinition
    {
        public Int32? EBANK_LoanTypeOnlineServiceDefinition_Id { get; set; }
        public Int32? LOAN_LoanType_Id { get; set; }
        public string LOAN_LoanType_Name { get; set; }
        /// <summary>
        /// Flags in this class are Int32? rather than bool; ShowSwitchMonthlyOrTermSection tests
        /// its two flags against 1, so for those two any other value, including null, counts as
        /// off.
        /// </summary>
        public Int32? LoanTypeOnlineServiceDefinition_AllowOnlineLoanApplication { get; set; }
        public decimal? LoanTypeOnlineServiceDefinition_MaximumAmountToRequestInCash { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_PaymentModeCashAllowed { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_PaymentModeCheckingAllowed { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_PaymentModeTransferAllowed { get; set; }
        /// <summary>
        /// The three conditional checks share one shape, a flag plus a title and a label string,
        /// numbered 01 to 03; nothing ties the strings to the flag, so text can be present while
        /// the flag is off.
        /// </summary>
        public Int32? LoanTypeOnlineServiceDefinition_ConditionalCheck01 { get; set; }
        public string LoanTypeOnlineServiceDefinition_ConditionalCheck01Title { get; set; }
        public string LoanTypeOnlineServiceDefinition_ConditionalCheck01CheckLabel { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_ConditionalCheck02 { get; set; }
        public string LoanTypeOnlineServiceDefinition_ConditionalCheck02Title { get; set; }
        public string LoanTypeOnlineServiceDefinition_ConditionalCheck02CheckLabel { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_ConditionalCheck03 { get; set; }
        public string LoanTypeOnlineServiceDefinition_ConditionalCheck03Title { get; set; }
        public string LoanTypeOnlineServiceDefinition_ConditionalCheck03CheckLabel { get; set; }
        public string LoanTypeOnlineServiceDefinition_Note01 { get; set; }
        public string LoanTypeOnlineServiceDefinition_Note02 { get; set; }
        public string LoanTypeOnlineServiceDefinition_Note03 { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_ServiceAgentAuthorized { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_LoanOperationWithDifferentRateAllowConsolidation { get; set; }
        /// <summary>
        /// Each payment-by-savings transaction type appears as an Int32? id, a plain string and a
        /// _Name string, once for LOAN and once for SAV; nothing here keeps the three in step.
        /// </summary>
        public Int32? LoanTypeOnlineServiceDefinition_PaymentBySavingsTransactionTypeInLOAN_Id { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_PaymentBySavingsTransactionTypeInSAV_Id { get; set; }
        public string LoanTypeOnlineServiceDefinition_PaymentBySavingsTransactionTypeInLOAN { get; set; }
        public string LoanTypeOnlineServiceDefinition_PaymentBySavingsTransactionTypeInSAV { get; set; }
        public string LoanTypeOnlineServiceDefinition_PaymentBySavingsTransactionTypeInLOAN_Name { get; set; }
        public string LoanTypeOnlineServiceDefinition_PaymentBySavingsTransactionTypeInSAV_Name { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_AllowLoanApplicationOnlineApproval { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_AllowPayingAnotherLoan { get; set; }
        public Int32? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public Int32? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public Int32? Active { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_AllowDocumentUpload { get; set; }
        /// <summary>
        /// DATA_CurrencyType_Id is the only non-nullable Int32 here, so a new instance reports 0
        /// rather than null when no currency was assigned.
        /// </summary>
        public Int32 DATA_CurrencyType_Id { get; set; }
        public string LoanTypeOnlineServiceDefinition_AmountRequestedIsPrincipalOrDisbursement { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_AllowSinpePaymentMode { get; set; }
        public string LoanTypeOnlineServiceDefinition_SinpeConditionalCheckTitle { get; set; }
        public string LoanTypeOnlineServiceDefinition_SinpeConditionalCheckLabel { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_ShowMonthlyPaymentSection { get; set; }
        public Int32? LoanTypeOnlineServiceDefinition_ShowTermSection { get; set; }
        /// <summary>
        /// Recomputed on each read; null becomes 0 through ??, so monthly 1 and term 1 gives true,
        /// while monthly 1 and term null gives 0 == 1 for the second part and so false.
        /// </summary>
        public Boolean ShowSwitchMonthlyOrTermSection => (LoanTypeOnlineServiceDefinition_ShowMonthlyPaymentSection ?? 0) == 1 && (LoanTypeOnlineServiceDefinition_ShowTermSection ?? 0) == 1;
        public Int32? DATA_PaymentMode_Id { get; set; }
        public string PaymentMode_ShortName { get; set; }
        public string PaymentMode_Name { get; set; }
    }
}
