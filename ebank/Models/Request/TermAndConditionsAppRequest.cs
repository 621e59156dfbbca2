/*
 * Names one terms-and-conditions record by id and starts with a new SessionTag.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class TermAndConditionsAppRequest
    {
        public TermAndConditionsAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int TermAndConditions_Id { get; set; }
    }
}
