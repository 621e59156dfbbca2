/*
 * Response carrying election process definitions as one item or a list, the ballot positions and a
 * candidate profile string.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class VotingAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public ElectionProcessDefinition Definition { get; set; }
        public List<ElectionProcessDefinition> Definitions { get; set; }
        public List<BallotPosition> VotingPositions { get; set; }
        public string ElectionProcessCandidate_Profile { get; set; }
    }
}
