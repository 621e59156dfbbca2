/*
 * Flat record that combines committee settings, its fee type and account ids, and one member's fee
 * amount and authorization flag.
 */
namespace ebank.Models.Base
{
    public class CommitteeItem
    {
        public int? CUST_Committee_Id { get; set; }
        public string Committee_Code { get; set; }
        public string Committee_Name { get; set; }
        public int? MFEE_FeeType_Id { get; set; }
        public int? GL_Account_Id { get; set; }
        public string MFEE_FeeType_Name { get; set; }
        public decimal? Committee_MemberFeeAmount { get; set; }
        public decimal? Committee_MemberFeeBalance { get; set; }
        public int? Committee_CollectStatus { get; set; }
        /// <summary>
        /// Flags are nullable ints rather than bools, so null, 0 and other numbers stay distinct.
        /// </summary>
        public int? Committee_AllowIndividualWD { get; set; }
        public int? Committee_AllowCustomerToChangeFeeAmount { get; set; }
        public int? Committee_NotifyWDToWDAuhorized { get; set; }
        public int? Committee_Status { get; set; }
        public string Committee_Obs { get; set; }

        public int? MemberIsCustomerAuthorized { get; set; }
        /// <summary>
        /// Unlike the other amounts, this one is non-nullable and reads 0 when never set.
        /// </summary>
        public decimal CommitteeMember_FeeAmount { get; set; }
    }
}
