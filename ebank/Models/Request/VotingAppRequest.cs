/*
 * Carries one voting operation: the action, an election process id, a candidate id and the chosen
 * ballot positions. The constructor requires the action, so every instance names one, and it also
 * creates a new SessionTag.
 */
using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class VotingAppRequest
    {
        public VotingAppRequest(VotingAction action)
        {
            SessionTag = new BaseCallInfo();
            Action = action;
        }
        public BaseCallInfo SessionTag { get; set; }
        public VotingAction Action { get; set; }
        public int EVOTE_ElectionProcessDefinition_Id { get; set; }
        public int EVOTE_ElectionProcessCandidate_Id { get; set; }
        public List<BallotPosition> CantidatesElected { get; set; }
    }
}
