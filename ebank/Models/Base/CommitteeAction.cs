/*
 * Declares no named values; default(CommitteeAction) is simply zero.
 */
namespace ebank.Models.Base
{
    public enum CommitteeAction
    {
    }
}
