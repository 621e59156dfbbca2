/*
 * Code-behind for the loan payment page. Every time the page becomes visible, including on return
 * from a page pushed above it, it reruns Init on a bound LoanPaymentViewModel.
 */
using ebank.ViewModels;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanPaymentPage : Renderers.GradientContentPage
    {
        public LoanPaymentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null unless the binding context is a LoanPaymentViewModel, which skips loading.
        /// </summary>
        LoanPaymentViewModel _vm => BindingContext as LoanPaymentViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }
    }
}
