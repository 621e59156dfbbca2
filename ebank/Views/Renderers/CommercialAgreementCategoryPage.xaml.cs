/*
 * Code-behind for a page that, on each appearance, initializes its view model when the binding
 * context is one, and forwards taps to that view model's TapCommand with the page's list of case
 * view models as the command parameter.
 */
using ebank.Behaviors;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;


namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommercialAgreementCategoryPage : GradientContentPage
    {
        /// <summary>
        /// Evaluated on each access; the as cast yields null when BindingContext is unset or of
        /// another type.
        /// </summary>
        CommercialAgreementCategoryViewModel _vm => BindingContext as CommercialAgreementCategoryViewModel;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public CommercialAgreementCategoryPage()
        {
            InitializeComponent();
            // Keeps content out of the notch and home-indicator areas on iOS; other platforms
            // ignore it.
            On<iOS>().SetUseSafeArea(true);
            FillCaseView();

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        public void FillCaseView() 
        {
            
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
