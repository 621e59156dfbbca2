/*
 * Holds one fee row for a loan type: identifiers, a text mode field, amount and divisor, status,
 * notes, audit stamps and a calculated amount. It has no logic, so each value is whatever the
 * caller or deserializer assigns, and CalculatedAmount is not derived from Amount or Divisor here.
 */
using System;

namespace ebank.Models.Base
{
    public class LoanTypeMonthlyFeeType
    {
        public Int64? LOAN_LoanTypeMonthlyFeeType_Id { get; set; }
        public Int32? LOAN_AdditionalFeeType_Id { get; set; }
        public Int32? LOAN_MonthlyFeeType_Id { get; set; }
        public string AdditionalFeeType_Name { get; set; }
        public string LoanTypeMonthlyFeeType_AmountorPercentage { get; set; }
        /// <summary>
        /// Amount and Divisor are float? while the calculated amount is decimal?, so arithmetic
        /// that combines them needs an explicit conversion.
        /// </summary>
        public float? LoanTypeMonthlyFeeType_Amount { get; set; }
        public float? LoanTypeMonthlyFeeType_Divisor { get; set; }
        public string LoanTypeMonthlyFeeType_PercentageAppliedTo { get; set; }
        public int? LoanTypeMonthlyFeeType_Status { get; set; }
        public string LoanTypeMonthlyFeeType_Obs { get; set; }
        public Int32? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public Int32? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public Int32? Active { get; set; }
        public Byte[] RowVersionId { get; set; }

        public decimal? LoanMonthlyFeeType_CalculatedAmount { get; set; }
        public string LoanTypeMonthlyFeeType_GenerationMode { get; set; }
    }
}
