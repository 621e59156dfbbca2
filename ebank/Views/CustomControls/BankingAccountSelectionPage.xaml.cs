/*
 * Account selection page with a gradient background. It turns on the iOS safe area and runs the
 * view model's Init on every appearance, so the data reloads whenever the page comes back into
 * view.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankingAccountSelectionPage : Renderers.GradientContentPage
    {
        public BankingAccountSelectionPage()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        /// <summary>
        /// Null when the binding context is not a BankingAccountSelectionViewModel, which makes
        /// OnAppearing skip loading.
        /// </summary>
        private BankingAccountSelectionViewModel _vm => BindingContext as BankingAccountSelectionViewModel;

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
