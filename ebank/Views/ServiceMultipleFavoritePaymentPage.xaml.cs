/*
 * Hosts a gradient-backed page that keeps its content inside the iOS safe area and, each time it
 * appears, awaits the initialization of its bound view model.
 */
using System;
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceMultipleFavoritePaymentPage : ebank.Views.Renderers.GradientContentPage
    {        
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        double time = 0;
        
        /// <summary>
        /// Re-read from BindingContext on every access; it is null when no context is set or it has
        /// another type.
        /// </summary>
        ServiceMultipleFavoritePaymentViewModel _vm => BindingContext as ServiceMultipleFavoritePaymentViewModel;        

        public ServiceMultipleFavoritePaymentPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        /// <summary>
        /// Runs on every appearance, so Init is awaited again whenever the page returns to view.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // When the check fails, initialization is skipped.
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        public void FillCaseView()
        {
        }       
    }
}
