/*
 * Code-behind for a page that scans barcodes with the Google Vision camera view, passes the first
 * decoded value to its view model and runs the view model's read command. The view model is
 * initialized each time the page appears, before scanning auto-starts.
 */
using ebank.ViewModels;
using GoogleVisionBarCodeScanner;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadGiftCardScannerXFPage
    {
        double time;
        Button back;
        public ReadGiftCardScannerXFPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // Accept every barcode format, even though the value is stored in QRData.
            Methods.SetSupportBarcodeFormat(BarcodeFormats.All);
        }

        /// <summary>
        /// Cast again on each access, so it is null when BindingContext is not this view model
        /// type.
        /// </summary>
        ReadGiftCardScannerXFViewModel _vm { get { return BindingContext as ReadGiftCardScannerXFViewModel; } }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
            Camera.AutoStartScanning = true;
        }

        private async void CameraView_OnDetected(object sender, OnDetectedEventArg e)
        {
            var results = e.BarcodeResults;

            // Runs on the main thread so the bound property and command are touched from the UI
            // thread; only the first result is used.
            Device.BeginInvokeOnMainThread(async () =>
            {
                _vm.QRData = results[0].DisplayValue;
                _vm.ReadedTapCommand.Execute(null);
                // Turns scanning on again so later codes can be detected.
                Methods.SetIsScanning(true);

                return;
            });
        }

        void FlashlightButton_Clicked(object sender, System.EventArgs e)
        {
            Methods.ToggleFlashlight();
        }
    }
}
