/*
 * Request with a flag that chooses whether liquidated operations are shown, plus a SessionTag
 * created in the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class LoanOperationsAppRequest
    {
        public LoanOperationsAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public bool ShowLiquidatedOperations { get; set; }
    }
}
