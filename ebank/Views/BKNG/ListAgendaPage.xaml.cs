/*
 * Hosts the bookings list. Each time the page appears it reloads through the view model's Init,
 * and the hardware back button runs HomeCommand instead of closing the page.
 */
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListAgendaPage : GradientContentPage
    {
        public ListAgendaPage()
        {
            InitializeComponent();
            // Keeps content clear of the iOS notch and home-indicator areas.
            On<iOS>().SetUseSafeArea(true);
        }

        ListAgendaViewModel _vm => BindingContext as ListAgendaViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                // Returning true marks the back press as handled, so the default navigation does
                // not also run.
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
