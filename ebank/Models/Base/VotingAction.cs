/*
 * Operations a VotingAppRequest can name, passed through its constructor.
 */
namespace ebank.Models.Base
{
    public enum VotingAction
    {
        GetDefinitions,
        GetVotingPositions,
        GetCandidateProfile,
        ProcessVotingOperation
    }
}
