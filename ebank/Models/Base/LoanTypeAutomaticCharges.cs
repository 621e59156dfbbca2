/*
 * Describes one automatic charge configured for a loan type. It holds the fee type code and name,
 * a percentage-or-amount field, amounts, order, flags, a calculation base, audit fields and a row
 * version.
 */
using System;

namespace ebank.Models.Base
{
    public class LoanTypeAutomaticCharges
    {        
        public int? LOAN_LoanTypeAutomaticCharges_Id { get; set; }
        public int? LOAN_LoanType_Id { get; set; }
        public string LoanTypeAutomaticCharges_PercentageorAmount { get; set; }
        public int? LOAN_AdditionalFeeType_Id { get; set; }
        public string AdditionalFeeType_Code { get; set; }
        public string AdditionalFeeType_Name { get; set; }
        public decimal? LoanTypeAutomaticCharges_Amount { get; set; }
        public decimal? LoanTypeAutomaticCharges_OriginalPercentageAmount { get; set; }
        public int? LoanTypeAutomaticCharges_Order { get; set; }
        public int? LoanTypeAutomaticCharges_AddToPrincipalAmount { get; set; }
        public string LoanTypeAutomaticCharges_Obs { get; set; }
        public int? LoanTypeAutomaticCharges_Status { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        /// <summary>
        /// Byte arrays compare by reference with ==, so two equal row versions need an element-wise
        /// check such as SequenceEqual.
        /// </summary>
        public byte[] RowVersionId { get; set; }
        /// <summary>
        /// Non-nullable Amount sits beside the nullable LoanTypeAutomaticCharges_Amount. The two
        /// are separate fields, and nothing here keeps them in step.
        /// </summary>
        public decimal Amount { get; set; }
        public string LoanTypeAutomaticCharges_CalculationBaseAmount { get; set; }
        public int LoanTypeAutomaticCharges_AllowManualInput { get; set; }
    }
}
