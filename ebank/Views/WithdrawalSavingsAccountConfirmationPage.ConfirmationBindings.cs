/*
 * Binds a savings account info view and two tap gestures to members of the confirmation view
 * model, resolving each path against the binding context each object inherits.
 */
using Xamarin.Forms;
using ebank.ViewModels;
using ebank.Services;
using ebank.Views.Renderers;
using ebank.Helpers;

namespace ebank.Views
{
    public partial class WithdrawalSavingsAccountConfirmationPage : GradientContentPage
    {
        // Bindings against WithdrawalSavingsAccountsConfirmationViewModel used by the page layout.
        private static void ApplyConfirmationBindings(BindableObject savingsAccountInfoView, TapGestureRecognizer saveSavingTap, TapGestureRecognizer cancelSavingTap)
        {
            // The child view's own context becomes the nested SavingsAccountInfo, so its inner
            // bindings resolve from there; the ".SavingsAccountInfo" segment is a plain string
            // that renames won't track.
            savingsAccountInfoView.SetBinding(BindableObject.BindingContextProperty,
                new Binding(nameof(WithdrawalSavingsAccountsConfirmationViewModel.calculateSavingsAppResponse) + ".SavingsAccountInfo"));

            saveSavingTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding(nameof(WithdrawalSavingsAccountsConfirmationViewModel.SaveSavingTapCommand)));
            // "." passes the gesture's whole binding context to the command as its parameter.
            saveSavingTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            cancelSavingTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding(nameof(WithdrawalSavingsAccountsConfirmationViewModel.CancelSavingTapCommand)));
            // Same as the save tap: the cancel command receives the gesture's binding context.
            cancelSavingTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        }
    }
}
