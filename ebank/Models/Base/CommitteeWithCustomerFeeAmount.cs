/*
 * Joins committee settings with one member's authorization flag and fee amount in a single flat
 * object.
 */
namespace ebank.Models.Base
{
    public class CommitteeWithCustomerFeeAmount
    {
        //CUST_Committee
        public int? CUST_Committee_Id { get; set; }
        public string Committee_Code { get; set; }
        public string Committee_Name { get; set; }
        public decimal? Committee_MemberFeeBalance { get; set; }
        public int? Committee_CollectStatus { get; set; }
        public int? Committee_AllowIndividualWD { get; set; }
        public int? Committee_AllowCustomerToChangeFeeAmount { get; set; }
        public int? Committee_NotifyWDToWDAuhorized { get; set; }
        public int? Committee_Status { get; set; }

        //CUST_CommitteeMember

        public long CUST_CommitteeMember_Id { get; set; }
        public int? CommitteeMember_WDAuthorized { get; set; }
        public decimal? CommitteeMember_FeeAmount { get; set; }
    }
}
