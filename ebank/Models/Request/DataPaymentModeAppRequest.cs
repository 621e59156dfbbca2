/*
 * Request keyed by a system short name and an operation string, with SessionTag created in the
 * constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class DataPaymentModeAppRequest
    {
        public DataPaymentModeAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public string SystemShortName { get; set; }
        public string Operation { get; set; }
    }
}
