/*
 * Connects the transfer page's buttons and entries to view-model commands and properties by string
 * path, so whatever object is the page's BindingContext must expose these names. Paths are
 * resolved at runtime, so a mistyped name fails silently rather than at compile time.
 */
using ebank.Helpers;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    public partial class TransferSavingsAccountPage : GradientContentPage
    {
        private void ApplyBindings()
        {
            xSavingSelectionButton.SetBinding(Button.CommandProperty, "FromSavingSelectionCommand");
            xSavingSelectionButton.SetBinding(IsEnabledProperty, "IsButtonEnabled");
            // The nested path is re-read when FromSavingSelected changes, so the button shows the
            // chosen account's number.
            xSavingSelectionButton.SetBinding(Button.TextProperty, "FromSavingSelected.SavingsAccount_Number");

            txtFromCapitalBalance.SetBinding(Entry.TextProperty, "FromSavingSelected.SavingsAccount_AvailableBalance");

            txtFromInterestBalance.SetBinding(IsVisibleProperty, "IsInterestBalanceVisible");
            // The same IsInterestAmountEnabled flag also drives the interest amount entry below,
            // so the two controls enable together.
            txtFromInterestBalance.SetBinding(IsEnabledProperty, "IsInterestAmountEnabled");
            // OneWay keeps edits in this entry from writing back into the account model, unlike
            // Entry text's default two-way mode.
            txtFromInterestBalance.SetBinding(Entry.TextProperty, "FromSavingSelected.SavingsAccount_InterestBalance", BindingMode.OneWay);

            xSecondSavingSelectionButton.SetBinding(Button.CommandProperty, "ToSavingSelectionCommand");
            xSecondSavingSelectionButton.SetBinding(Button.TextProperty, "ToSavingSelected.SavingsAccount_Number");

            txtToCapitalBalance.SetBinding(Entry.TextProperty, "ToSavingSelected.SavingsAccount_CapitalBalance");

            xDescriptionEntry.SetBinding(Entry.TextProperty, "Description.Value");

            // Binds to the Value member of the Amount object rather than to Amount itself.
            xAmountTransactionEntry.SetBinding(Entry.TextProperty, "Amount.Value");

            xInterestAmountTransactionEntry.SetBinding(IsEnabledProperty, "IsInterestAmountEnabled");
            xInterestAmountTransactionEntry.SetBinding(Entry.TextProperty, "InterestAmount.Value");

            xConfirmButton.SetBinding(Button.CommandProperty, "SaveSavingTapCommand");

            xCancelButton.SetBinding(Button.CommandProperty, "CancelSavingTapCommand");
        }
    }
}
