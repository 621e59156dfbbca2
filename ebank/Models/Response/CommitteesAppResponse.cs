/*
 * Response for committee data: the customer's committees with fee amounts, one committee, its
 * authorized members and its transaction history, plus the SessionTag.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CommitteesAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<CommitteeWithCustomerFeeAmount> CustomerCommittees { get; set; }

        public CommitteeItem Committee { get; set; }

        public List<CommitteeMemberItem> CommitteeAutorized { get; set; }

        public List<CommitteeTHItem> TransactionHistory { get; set; }
    }
}
