/*
 * Turns on the iOS safe area and calls the bound ECommerceSuppliersViewModel's Init on every
 * appearance; with any other binding context, nothing is loaded.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ECommerceSuppliersPage
    {
        public ECommerceSuppliersPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        private ECommerceSuppliersViewModel _vm => BindingContext as ECommerceSuppliersViewModel;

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
