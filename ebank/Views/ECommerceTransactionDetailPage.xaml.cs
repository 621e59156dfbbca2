/*
 * Turns on the iOS safe area and calls the bound ECommerceTransactionDetailViewModel's Init on
 * every appearance, so the detail reloads whenever the page returns to view.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ECommerceTransactionDetailPage
    {
        public ECommerceTransactionDetailPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        private ECommerceTransactionDetailViewModel _vm => BindingContext as ECommerceTransactionDetailViewModel;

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
