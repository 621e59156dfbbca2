/*
 * Request naming one dividend distribution process by integer id, with SessionTag created in the
 * constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class DividendsAppRequest
    {
        public DividendsAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }

        public int DIVI_DistributionProcess_Id { get; set; }
    }
}
