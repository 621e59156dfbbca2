/*
 * Xamarin.Forms page that awaits its view model's Init each time it appears and passes taps to the
 * view model's TapCommand along with a ShowCaseViewModel list.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanOperationForPaymentPage : Renderers.GradientContentPage
    {
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public LoanOperationForPaymentPage()
        {
            InitializeComponent();
            // Keeps the page content inside the iOS safe area so it clears the notch and home
            // indicator.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        /// <summary>
        /// Null whenever BindingContext is not a LoanOperationForPaymentViewModel.
        /// </summary>
        LoanOperationForPaymentViewModel _vm => BindingContext as LoanOperationForPaymentViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Init is skipped until a matching view model is bound.
            if (_vm != null)
            {
                // Runs on every appearance, so returning to the page initialises again.
                await _vm.Init();
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // CaseViewList goes to the command as its parameter.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
