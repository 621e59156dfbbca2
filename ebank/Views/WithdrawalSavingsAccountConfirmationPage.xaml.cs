/*
 * Shows a savings-account withdrawal summary on a gradient page, where every amount entry displays
 * a value bound one-way to properties of the page's binding context. The constructor builds the
 * XAML elements, attaches the bindings, and then checks each entry's current text once. Any entry
 * whose text holds a character that is not a digit gets the text keyboard instead of the one set
 * in XAML. Text that changes later does not run this check again.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WithdrawalSavingsAccountConfirmationPage : GradientContentPage
	{
		/// <summary>
		/// The order matters here: InitializeComponent creates the named entries that ApplyBindings
		/// uses, and the bindings must be attached before the scans so that the scans read bound
		/// text rather than only the XAML values.
		/// </summary>
		public WithdrawalSavingsAccountConfirmationPage()
		{
			InitializeComponent();
			ApplyBindings();
           
            // Null text counts as an empty string, so an unbound entry keeps its XAML keyboard.
            // For example, "1,250.00" contains ',' and '.', so the keyboard becomes Text, while
            // "1250" leaves it unchanged. The assignment repeats for each non-digit character,
            // which gives the same result as setting it once.
            foreach (char c in txtCapitalAmount.Text ?? string.Empty)
            {
                if(!char.IsDigit(c))
                {
                    txtCapitalAmount.Keyboard = Keyboard.Text;
                }
            }

            foreach (char c in txtFromCapitalBalance.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtFromCapitalBalance.Keyboard = Keyboard.Text;
                }
            }

            foreach (char c in txtFromInterestBalance.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtFromInterestBalance.Keyboard = Keyboard.Text;
                }
            
            }
            foreach (char c in txtInterestAmount.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtInterestAmount.Keyboard = Keyboard.Text;
                }
            }
            foreach (char c in txtFromNewCapitalBalance.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtFromNewCapitalBalance.Keyboard = Keyboard.Text;
                }
            }
            
            
            foreach (char c in txtFromNewInterestBalance.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtFromNewInterestBalance.Keyboard = Keyboard.Text;
                }
            }
            foreach (char c in txtComission.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtComission.Keyboard = Keyboard.Text;
                }
            }
            foreach (char c in txtTaxes.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtTaxes.Keyboard = Keyboard.Text;
                }
            }

           
            foreach (char c in txtFees.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtFees.Keyboard = Keyboard.Text;
                }
            }
            foreach (char c in txtNetAmount.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtNetAmount.Keyboard = Keyboard.Text;
                }
            }
            foreach (char c in txtTaxes.Text ?? string.Empty)
            {
                if (!char.IsDigit(c))
                {
                    txtTaxes.Keyboard = Keyboard.Text;
                }
            }



        }

        /// <summary>
        /// Maps each entry to a dotted property path on the binding context, so it needs no
        /// reference to the view model type.
        /// </summary>
        private void ApplyBindings()
        {
            // OneWay sends values from the context to the entries only, so anything typed into
            // these entries is never written back.
            txtFromCapitalBalance.SetBinding(Entry.TextProperty, "FromSavingSelected.SavingsAccount_CapitalBalance", BindingMode.OneWay);
            txtCapitalAmount.SetBinding(Entry.TextProperty, "TransactionAmount", BindingMode.OneWay);
            txtFromNewCapitalBalance.SetBinding(Entry.TextProperty, "calculateSavingsAppResponse.NewSavingsAccount_CapitalBalanceP", BindingMode.OneWay);

            // The current balance, amount and new balance entries for interest share one
            // visibility flag, so they appear or hide together.
            txtFromInterestBalance.SetBinding(VisualElement.IsVisibleProperty, "IsInterestBalanceVisible");
            txtFromInterestBalance.SetBinding(Entry.TextProperty, "FromSavingSelected.SavingsAccount_InterestBalance", BindingMode.OneWay);
            txtInterestAmount.SetBinding(VisualElement.IsVisibleProperty, "IsInterestBalanceVisible");
            txtInterestAmount.SetBinding(Entry.TextProperty, "InterestAmount", BindingMode.OneWay);
            txtFromNewInterestBalance.SetBinding(VisualElement.IsVisibleProperty, "IsInterestBalanceVisible");
            txtFromNewInterestBalance.SetBinding(Entry.TextProperty, "calculateSavingsAppResponse.NewSavingsAccount_InterestBalanceP", BindingMode.OneWay);

            // Commission, taxes, fees and net amount all read from calculateSavingsAppResponse, so
            // these entries show nothing until the context exposes that object.
            txtComission.SetBinding(Entry.TextProperty, "calculateSavingsAppResponse.FeeAmount", BindingMode.OneWay);
            txtTaxes.SetBinding(Entry.TextProperty, "calculateSavingsAppResponse.SavingsAccountInfo.SavingsAccount_TotalAmountTax", BindingMode.OneWay);
            txtFees.SetBinding(Entry.TextProperty, "calculateSavingsAppResponse.SinpeTotal", BindingMode.OneWay);
            txtNetAmount.SetBinding(Entry.TextProperty, "calculateSavingsAppResponse.SavingsAccountInfo.TotalAmountToRefund", BindingMode.OneWay);
        }

    }
}
