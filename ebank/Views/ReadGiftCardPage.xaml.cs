/*
 * Takes a gift card code typed into xGiftCardNumberEntry and passes it to a ReadGiftCardViewModel.
 * That view model is initialised each time the page appears, and the page keeps its content in the
 * iOS safe area.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    /// <summary>
    /// Plain gift card reader (used where the camera scanner is not available): the code is typed by hand.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadGiftCardPage
    {
        public ReadGiftCardPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        ReadGiftCardViewModel _vm { get { return BindingContext as ReadGiftCardViewModel; } }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        /// <summary>
        /// Ignores taps while no view model is bound or the entry is blank. Otherwise QRData is set
        /// to the trimmed text before ReadedTapCommand runs, so the command sees the new value; for
        /// example, " 1234 " is stored as "1234".
        /// </summary>
        void ReadButton_Clicked(object sender, System.EventArgs e)
        {
            if (_vm == null || string.IsNullOrWhiteSpace(xGiftCardNumberEntry.Text))
                return;

            _vm.QRData = xGiftCardNumberEntry.Text.Trim();
            _vm.ReadedTapCommand.Execute(null);
        }
    }
}
