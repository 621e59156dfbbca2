/*
 * Code-behind for a loan operation detail page on the gradient base page. Each time the page
 * appears, it asks a bound LoanOperationDetailViewModel to load its data through Init.
 */
using ebank.ViewModels;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanOperationDetailPage : Renderers.GradientContentPage
    {
        public LoanOperationDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the binding context is unset or of another type; the page then shows without
        /// loading anything.
        /// </summary>
        LoanOperationDetailViewModel _vm => BindingContext as LoanOperationDetailViewModel;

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
