/*
 * Two transfer states for an account: None or CanDebit.
 */
namespace ebank.Models.Transfers
{
    public enum AccountTransferStatus
    {
        None,
        CanDebit
    }
}
