/*
 * Holds loan payment details in two shapes. DTO_CommonLoanPaymentInformation carries the full
 * breakdown of a payment against a loan operation. It adds commission, tax base and tax, a cash
 * process transaction id and an amount to savings. LoanPaymentInformationItem repeats a subset of
 * those fields under the same names and adds an IsChecked flag. LoanRefundSelectionBase holds a
 * list of these items.
 */
using System;
using System.Buffers;

namespace ebank.Models.Base
{
    public class DTO_CommonLoanPaymentInformation
    {
        public long? LOAN_LoanOperation_Id { get; set; }
        public string LoanOperation_AppId { get; set; }
        /// <summary>
        /// Non-nullable, unlike the payment amounts, so it reads 0 when unset.
        /// </summary>
        public decimal LoanOperation_Principal { get; set; }
        public int Loan_LoanType_Id { get; set; }
        public string Loan_LoanType_Code { get; set; }
        public string Loan_LoanType_Name { get; set; }
        /// <summary>
        /// The amounts are nullable, so adding parts with + gives null if any part is null. For
        /// example, 100.00 amortization plus a null interest sums to null.
        /// </summary>
        public decimal? LoanPayment_TotalAmount { get; set; }
        public decimal? LoanPayment_AmortizacionAmount { get; set; }
        public decimal? LoanPayment_AdditionalAmortizationAmount { get; set; }
        public decimal? LoanPayment_OrdinaryInterestAmount { get; set; }
        public decimal? LoanPayment_LatePaymentInterestAmount { get; set; }
        public decimal? LoanPayment_AdditionalFeeAmount { get; set; }
        public int? LoanPayment_OrdinaryInterestDays { get; set; }
        public decimal? LoanPayment_CurrentInterestRate { get; set; }
        public decimal? LoanPayment_LastBalance { get; set; }
        public decimal? LoanPayment_CurrentBalance { get; set; }
        public decimal? LoanPayment_MonthlyPayment { get; set; }
        public DateTime? LoanPayment_PaymentScheduleDate { get; set; }
        public string Origin { get; set; }
        public decimal? LoanOperationTH_CommissionAmount { get; set; }
        public bool CalculateCommission { get; set; }
        public int? LOANSBD_NonReportedOperationReason_Id { get; set; }
        public decimal? LoanOperationTH_TaxBaseAmount { get; set; }
        public decimal? LoanOperationTH_TaxAmount { get; set; }
        /// <summary>
        /// Not nullable, so an unset id reads as 0.
        /// </summary>
        public long CASH_OperationProcessTransaction_Id { get; set; }        
        public decimal LoanOperationTH_ToSavingsAmount { get; set; }
        public int? LoanOperationTH_CustomerStatusId { get; set; }
    }

    public class LoanPaymentInformationItem
    {
        public long? LOAN_LoanOperation_Id { get; set; }
        public string LoanOperation_AppId { get; set; }
        public decimal LoanOperation_Principal { get; set; }
        public decimal? LoanPayment_CurrentBalance { get; set; }
        public decimal? LoanPayment_MonthlyPayment { get; set; }
        public int Loan_LoanType_Id { get; set; }
        public string Loan_LoanType_Name { get; set; }
        public decimal? LoanPayment_TotalAmount { get; set; }
        public decimal? LoanPayment_AmortizacionAmount { get; set; }
        public decimal? LoanPayment_OrdinaryInterestAmount { get; set; }
        public decimal? LoanPayment_LatePaymentInterestAmount { get; set; }
        public decimal? LoanPayment_AdditionalFeeAmount { get; set; }
        public decimal? LoanOperationTH_CommissionAmount { get; set; }
        public decimal? LoanPayment_CurrentInterestRate { get; set; }
        public DateTime? LoanPayment_PaymentScheduleDate { get; set; }
        /// <summary>
        /// False for a new item. Setting it raises no change notice, since the class implements no
        /// notifying interface.
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
