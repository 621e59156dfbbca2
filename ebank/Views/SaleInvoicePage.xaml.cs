/*
 * Code-behind for the sale invoice page. Each time the page appears, it awaits Init on a bound
 * SaleInvoiceViewModel so the view model can load its data.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaleInvoicePage : ContentPage
    {
        public SaleInvoicePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null if the binding context is not a SaleInvoiceViewModel; Init is then skipped.
        /// </summary>
        SaleInvoiceViewModel _vm => BindingContext as SaleInvoiceViewModel;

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
