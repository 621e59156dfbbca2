/*
 * Code-behind that drives a view model taken from BindingContext: appearing awaits Init,
 * disappearing awaits Destroy and then clears the binding, and focusing the code entry runs the
 * paste-clipboard command.
 */
using ebank.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TokenActivationPage
    {
        public TokenActivationPage()
        {
            InitializeComponent();
            // Pads the page content into the iOS safe area; other platforms ignore this setting.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        TokenActivationViewModel _vm => BindingContext as TokenActivationViewModel;

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        protected async override void OnDisappearing()
        {
            if (_vm != null)
            {
                await _vm.Destroy();
                // Clearing this makes _vm null afterwards, so a later OnAppearing skips Init
                // unless BindingContext is set again.
                BindingContext = null;
            }
            base.OnDisappearing();
        }

        private void txtCode_Focused(object sender, FocusEventArgs e)
        {
            if (_vm != null)
            {
                _vm.PasteClipboardCommand.Execute(null);
            }
        }
    }
}
