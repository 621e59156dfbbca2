/*
 * Page that awaits Init on its bound view model each time it appears, and ignores the hardware
 * back button.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermAndConditionsPage : Renderers.GradientContentPage
    {
        public TermAndConditionsPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Null when the binding context is unset or another type, so Init is skipped.
        /// </summary>
        TermAndConditionsViewModel _vm => BindingContext as TermAndConditionsViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        /// <summary>
        /// Returning true marks the press handled, so the page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;
    }
}
