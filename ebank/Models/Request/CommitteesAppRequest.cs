/*
 * Request pairing a committee id with a CommitteeAction, with SessionTag created in the
 * constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class CommitteesAppRequest
    {
        public CommitteesAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int CUST_Committee_Id { get; set; }
        public CommitteeAction Action { get; set; }
    }
}
