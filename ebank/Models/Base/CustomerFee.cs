/*
 * Describes one customer fee: the fee, operation and fee type ids, number, description, period,
 * amounts and balances, dates, penalty figures, status and last transaction. Almost every member
 * is nullable; ProcessAmount is the exception.
 */
using System;

namespace ebank.Models.Base
{
    public class CustomerFee
    {
        public long? MFEE_CustomerFee_Id { get; set; }
        public long? MFEE_CustomerOperation_Id { get; set; }
        public int? MFEE_FeeType_Id { get; set; }

        public string FeeType_Name { get; set; }

        public string FeeType_Mode { get; set; }

        public string CustomerFee_Number { get; set; }
        public string CustomerFee_Description { get; set; }
        public int? CustomerFee_Year { get; set; }
        public int? CustomerFee_Month { get; set; }
        /// <summary>
        /// Original amount, amount, nulled amount and balance are separate stored values; nothing
        /// here derives one from another.
        /// </summary>
        public decimal? CustomerFee_OriginalAmount { get; set; }
        public decimal? CustomerFee_Amount { get; set; }
        public decimal? CustomerFee_AmountMant { get; set; }
        public decimal? CustomerFee_Balance { get; set; }
        public decimal? CustomerFee_NulledAmount { get; set; }
        public DateTime? CustomerFee_DateFrom { get; set; }
        public DateTime? CustomerFee_DateTo { get; set; }
        public DateTime? CustomerFee_CreateDate { get; set; }
        public DateTime? CustomerFee_DueDate { get; set; }
        public DateTime? CustomerFee_CollectStartDate { get; set; }
        /// <summary>
        /// Int flag stored beside the penalty amount and penalty balance; null, 0 and other values
        /// stay distinct.
        /// </summary>
        public int? CustomerFee_PenaltyFeeCharged { get; set; }
        public decimal? CustomerFee_PenaltyFeeAmount { get; set; }
        public decimal? CustomerFee_PenaltyFeeBalance { get; set; }
        public DateTime? CustomerFee_LastTransactionDate { get; set; }
        public string CustomerFee_LastTransactionDocument { get; set; }
        public int? MFEE_CustomerFeeStatusType_Id { get; set; }
        public string CustomerFeeStatusType_Name { get; set; }
        public string CustomerFee_Obs { get; set; }
        public int? Active { get; set; }

        public string FeeType_Category { get; set; }

        public int? CONDO_Property_Id { get; set; }

        /// <summary>
        /// Non-nullable, so it reads 0 until set. FeeNewBalance and OverdueAmount below are
        /// nullable and may be null instead.
        /// </summary>
        public decimal ProcessAmount { get; set; }

        public decimal? FeeNewBalance { get; set; }

        public decimal? OverdueAmount { get; set; }
    }
}
