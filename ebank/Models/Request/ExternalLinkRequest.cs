/*
 * Request with no fields beyond the SessionTag that its constructor creates.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class ExternalLinkRequest
    {
        public ExternalLinkRequest()
        {
            SessionTag = new BaseCallInfo();
        }

        public BaseCallInfo SessionTag { get; set; }
    }
}
