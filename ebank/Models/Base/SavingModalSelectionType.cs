/*
 * Purposes for which a savings account is picked in a modal.
 */
namespace ebank.Models.Base
{
    public enum SavingModalSelectionType
    {
        Change,
        Transfer,
        Withdrawal,
        ServicePayment,
        ServiceFavoritePayment,
        ServiceFavoriteMultiplePayment
    }
}
