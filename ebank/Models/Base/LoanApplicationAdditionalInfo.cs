/*
 * Holds extra figures for a loan application. These include the applicant's availability and
 * salaries, previous and new payment totals, liquidated loan and fee totals, net disbursement and
 * anticipated interest, plus audit fields, difference texts and the payment account. Members with
 * the LoanApplicationAdditionalInfo_ prefix are nullable. NewSalary through
 * LoanApplicationAdditionalFee_AddToPrincipalAmount are plain decimals and strings that read 0 or
 * null when unset. Nothing here computes one figure from another, so SalaryDifference and the
 * difference texts hold only what a caller assigns.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class LoanApplicationAdditionalInfo
    {
        /// <summary>
        /// The record's own id and its application id are both nullable longs, so either can be
        /// absent.
        /// </summary>
        public long? LOANA_LoanApplicationAdditionalInfo_Id { get; set; }
        public long? LOANA_LoanApplication_Id { get; set; }
        public decimal? LoanApplicationAdditionalInfo_ApplicantAvailability { get; set; }
        public decimal? LoanApplicationAdditionalInfo_ApplicantGrossSalary { get; set; }
        public decimal? LoanApplicationAdditionalInfo_ApplicantNetSalary { get; set; }
        public string LoanApplicationAdditionalInfo_PromissoryNoteId { get; set; }
        public decimal? LoanApplicationAdditionalInfo_PreviousMonthlyPaymentTotal { get; set; }
        public decimal? LoanApplicationAdditionalInfo_NewMonthlyPaymentTotal { get; set; }
        public decimal? LoanApplicationAdditionalInfo_LiquidatedLoanTotal { get; set; }
        public decimal? LoanApplicationAdditionalInfo_AdditionalFeesTotal { get; set; }
        public decimal? LoanApplicationAdditionalInfo_DisbursementNetAmount { get; set; }
        public decimal? LoanApplicationAdditionalInfo_AvailabilityBeforeLoanLiquidation { get; set; }
        /// <summary>
        /// The anticipated interest group stores its inputs (date range, days, rate and base
        /// amount) next to the resulting amount. Nothing checks that the days match the range or
        /// that the amount follows from the other values.
        /// </summary>
        public DateTime? LoanApplicationAdditionalInfo_AnticipatedInterestDateFrom { get; set; }
        public DateTime? LoanApplicationAdditionalInfo_AnticipatedInterestDateTo { get; set; }
        public int? LoanApplicationAdditionalInfo_AnticipatedInterestDays { get; set; }
        /// <summary>
        /// The rate is a float? while the amounts are decimal?, so computing interest from them
        /// needs an explicit conversion.
        /// </summary>
        public float? LoanApplicationAdditionalInfo_AnticipatedInterestInterestRate { get; set; }
        public decimal? LoanApplicationAdditionalInfo_AnticipatedInterestCalculationBaseAmount { get; set; }
        public decimal? LoanApplicationAdditionalInfo_AnticipatedInterestInterestAmount { get; set; }
        public decimal? LoanApplicationAdditionalInfo_LiquidatedLoanMonthlyPaymentTotal { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        public decimal NewSalary { get; set; }
        public decimal SalaryDifference { get; set;}
        public decimal TotalMonthlyPayment { get; set; }
        public decimal TotalPreviousRefundQuotas { get; set; }
        public string NewQuotaDifferenceText { get; set; }
        public decimal TotalPreviousQuotas { get; set; }
        public decimal TotalActualQuotas { get; set; }
        public string QuotaDifferenceText { get; set; }
        public string NetSalaryDifferenceText { get; set; }
        public decimal LoansPaymentAmount { get; set; }
        public decimal LoanApplicationAdditionalFee_AddToPrincipalAmount { get; set; }
        public int? DATA_ProductReference_Id { get; set; }
        public string ProductReference_Name { get; set; }
        public int? Delegate_PERS_Entity_Id { get; set; }
        public string DelegateFullName { get; set; }
        public int? LoanApplicationAdditionalInfo_VoluntaryPolicyAgreeWithCharge { get; set; }
        
        public bool UseSinpePaymentMode { get; set; }

        /// <summary>
        /// A non-nullable long that reads 0 until an account id is assigned.
        /// </summary>
        public long PERS_BankingAccount_Id { get; set; }
    }
}
