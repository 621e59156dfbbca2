/*
 * Connects the withdrawal page's controls to view model properties by binding path, so each
 * control reads its value from whatever object is the page's binding context.
 */
using Xamarin.Forms;
using ebank.ViewModels;

namespace ebank.Views
{
	public partial class WithdrawalSavingsAccountPage : Renderers.GradientContentPage
	{
		void SetControlBindings()
		{
			xSavingSelectionButton.SetBinding(Button.CommandProperty, nameof(WithdrawalSavingsAccountsViewModel.FromSavingSelectionCommand));
			xSavingSelectionButton.SetBinding(Button.IsEnabledProperty, nameof(WithdrawalSavingsAccountsViewModel.IsButtonEnabled));
			// Unlike the nameof paths, this dotted string is not checked by the compiler; the
			// button shows the selected account's number.
			xSavingSelectionButton.SetBinding(Button.TextProperty, "FromSavingSelected.SavingsAccount_Number");

			xPaymentModePicker.SetBinding(Picker.ItemsSourceProperty, nameof(WithdrawalSavingsAccountsViewModel.PaymentModeList));
			xPaymentModePicker.SetBinding(Picker.SelectedItemProperty, nameof(WithdrawalSavingsAccountsViewModel.PaymentModeSelected));

			txtOldAmount.SetBinding(Entry.TextProperty, nameof(WithdrawalSavingsAccountsViewModel.CapitalBalanceAmount));
			txtOldAmount1.SetBinding(Entry.TextProperty, nameof(WithdrawalSavingsAccountsViewModel.CapitalAvailableAmount));
			txtOldAmount2.SetBinding(Entry.TextProperty, nameof(WithdrawalSavingsAccountsViewModel.CapitalHoldAmount));

			// Both entries bind to the Value member of a nested object, so a renamed property only
			// shows up at runtime.
			xObservationsEntry.SetBinding(Entry.TextProperty, "Description.Value");
			xMoneyFormatEntry.SetBinding(Entry.TextProperty, "Amount.Value");
		}
	}
}
