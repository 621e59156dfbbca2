/*
 * Shows the confirmation figures for a transfer between two savings accounts by binding each label
 * to a value from the page's view model. The labels fall into groups: source capital and
 * commission, source interest, destination capital and interest, and retained interest. All wiring
 * happens once, in the constructor.
 */
using ebank.Infrastructure.Extensions;
using ebank.Models.Base;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSavingsAccountConfirmationPage : Renderers.GradientContentPage
    {
        public TransferSavingsAccountConfirmationPage()
        {
            // Must run first, because it creates the named labels that the binding chain below
            // refers to.
            InitializeComponent();

            // The ?. operators give null, not an exception, while no source or destination account
            // is selected.
            BindingHelper
            .WithSource(GetViewModel<TransferSavingsAccountsConfirmationViewModel>())
            .For(txtFromCapitalBalance).BindToNoTitle(r => r.FromSavingSelected?.SavingsAccount_AvailableBalance)
            .For(txtCapitalAmount).BindToNoTitle(r => r.Amount)
            .For(txtFromNewCapitalBalance).BindToNoTitle(r => r.FromNewCapitalBalance)
            .For(txtComission).BindToNoTitle(r => r.CommissionAmount)

            .For(txtFromInterestBalance).BindToNoTitle(r => r.FromSavingSelected?.SavingsAccount_InterestBalance)
            .For(txtInterestAmount).BindToNoTitle(r => r.InterestAmount)
            .For(txtFromNewInterestBalance).BindToNoTitle(r => r.FromNewInterestBalance)

            .For(txtToCapitalBalance).BindToNoTitle(r => r.ToSavingSelected?.SavingsAccount_CapitalBalance)
            .For(txtToNewCapitalBalance).BindToNoTitle(r => r.ToNewCapitalBalance)
            .For(txtInterestBalance).BindToNoTitle(r => r.ToSavingSelected?.SavingsAccount_InterestBalance)
            .For(txtToNewInterestBalance).BindToNoTitle(r => r.ToNewInterestBalance)
            .For(txtRetainInterestBalance).BindToNoTitle(r => r.RetainInterestAmount)
            ;
        }

        /// <summary>
        /// View model of the page; null until NavService sets the BindingContext (the bindings then follow it).
        /// </summary>
        private TVM GetViewModel<TVM>() where TVM : BaseViewModel
        {
            // The as cast yields null rather than throwing when the context is missing or of
            // another type.
            return BindingContext as TVM;
        }
    }
}
