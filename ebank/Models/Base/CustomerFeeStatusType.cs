/*
 * Fee status type with a code, name, notes, status and active flag, plus two int flags: one for
 * collection authorization and one for e-bank viewing.
 */
namespace ebank.Models.Base
{
    public class CustomerFeeStatusType
    {
        public int? MFEE_CustomerFeeStatusType_Id { get; set; }
        public string CustomerFeeStatusType_Code { get; set; }
        public string CustomerFeeStatusType_Name { get; set; }
        public string CustomerFeeStatusType_Obs { get; set; }
        public int? CustomerFeeStatusType_Status { get; set; }
        public int? CustomerFeeStatusType_CollectAuthorized { get; set; }
        public int? Active { get; set; }
        public int? CustomerFeeStatusType_EbankAllowViewing { get; set; }
    }
}
