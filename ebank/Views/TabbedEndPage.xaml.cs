/*
 * Initializes the view model each time the page appears, and sends the back button to the view
 * model's home command instead of normal back navigation.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedEndPage : Renderers.GradientContentPage
    {
        public TabbedEndPage()
        {
            InitializeComponent();

            // Keeps iOS content out of the notch and home-indicator areas.
            On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Null when the binding context is unset or of another type, so both handlers check it
        /// first.
        /// </summary>
        TabbedEndViewModel _vm => BindingContext as TabbedEndViewModel;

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
                
                // Returning true marks the press as handled, so the page is not popped.
                return true;
            }
            
            return base.OnBackButtonPressed();
        }
    }
}
