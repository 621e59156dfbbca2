/*
 * Code-behind for the tickets page. It keeps the content inside the iOS safe area and awaits Init
 * on a bound TicketsViewModel every time the page appears.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketsPage
    {
        public TicketsPage()
        {
            InitializeComponent();
            // Only iOS applies this setting, keeping the content clear of the notch and home
            // indicator.
            On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Null when the binding context is of another type, so the page shows without loading.
        /// </summary>
        private TicketsViewModel _vm => BindingContext as TicketsViewModel;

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
