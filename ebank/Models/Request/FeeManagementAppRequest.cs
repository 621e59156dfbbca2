/*
 * Request pairing a FeeManagementAction with a customer fee status type id. SessionTag is created
 * in the constructor.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class FeeManagementAppRequest
    {
        public FeeManagementAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public FeeManagementAction Action { get; set; }
        public int MFEE_CustomerFeeStatusType_Id { get; set; }
    }
}
