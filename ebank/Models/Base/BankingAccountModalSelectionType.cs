/*
 * Purposes for which a bank account is chosen in a modal.
 */
namespace ebank.Models.Base
{
    public enum BankingAccountModalSelectionType
    {
        Withdrawal,
        LoanaRequest,
        GiftCardRedeem
    }
}
