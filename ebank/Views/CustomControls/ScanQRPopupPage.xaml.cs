/*
 * QR scanner popup. When a code is detected it closes itself on the main thread, and if bound to
 * SearchCompanyViewModel it puts the code into the search field and runs the search. Cancel just
 * closes it.
 */
using System.Linq;
using ebank.ViewModels;
using GoogleVisionBarCodeScanner;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanQRPopupPage : PopupPage
    {
        public ScanQRPopupPage()
        {
            InitializeComponent();
        }

        private void OnDetected(object sender, OnDetectedEventArg e)
        {
            // Only the first result is used; an empty result list gives null, and the search is
            // skipped.
            var code = e.BarcodeResults.FirstOrDefault()?.DisplayValue;
            // Popup removal and view-model updates run on the UI thread, whichever thread raised
            // the detection.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
                if (BindingContext is SearchCompanyViewModel vm && !string.IsNullOrEmpty(code))
                {
                    vm.SearchValue = code;
                    vm.SearchCommand.Execute(null);
                }
            });
        }

        private async void OnCancelClicked(object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
