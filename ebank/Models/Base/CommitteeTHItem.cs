/*
 * Records one committee transaction: number, type, description, document, year and month, the
 * member fee amount with balances before and after, and the usual create and change audit fields.
 */
using System;
namespace ebank.Models.Base
{
    public class CommitteeTHItem
    {
        public Int64? CUST_CommitteeTH_Id { get; set; }
        public int? CUST_Committee_Id { get; set; }
        public string CommitteeTH_TransactionNumber { get; set; }
        public int? CommitteeTH_Year { get; set; }
        public int? CommitteeTH_Month { get; set; }
        public string CommitteeTH_TransactionType { get; set; }
        public string CommitteeTH_TransactionDescription { get; set; }
        public string CommitteeTH_Document { get; set; }
        /// <summary>
        /// Nothing here derives the new balance from the previous balance and the amount; all three
        /// are stored as given.
        /// </summary>
        public decimal? CommitteeTH_MemberFeePreviousBalance { get; set; }
        public decimal? CommitteeTH_MemberFeeAmount { get; set; }
        public decimal? CommitteeTH_MemberFeeNewBalance { get; set; }
        public DateTime? CommitteeTH_TransactionDate { get; set; }
        public int? CUST_Customer_Id { get; set; }
        public string CommitteeTH_Obs { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
    }
}
