/*
 * Holds one committee member: the committee and customer ids, the identification and name, the
 * withdrawal authorization flag, the fee amount, and the linked operation id and number.
 */
namespace ebank.Models.Base
{
    public class CommitteeMemberItem
    {
        public long? CUST_CommitteeMember_Id { get; set; }
        public int? CUST_Committee_Id { get; set; }
        public string Customer_Identification { get; set; }
        public string Customer_Name { get; set; }
        public int? CUST_Customer_Id { get; set; }
        public int? CommitteeMember_WDAuthorized { get; set; }
        public decimal? CommitteeMember_FeeAmount { get; set; }
        public long? MFEE_CustomerOperation_Id { get; set; }
        public string CustomerOperation_Number { get; set; }
        public string CommitteeMember_Obs { get; set; }
    }
}
