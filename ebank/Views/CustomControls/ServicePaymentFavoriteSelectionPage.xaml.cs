/*
 * Turns on the iOS safe area and, whenever the page appears, initializes its view model if the
 * binding context holds one.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePaymentFavoriteSelectionPage : Renderers.GradientContentPage
    {

        public ServicePaymentFavoriteSelectionPage()
        {
            InitializeComponent();

            // Keeps content clear of the iOS notch and home indicator; other platforms ignore this
            // setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        /// <summary>
        /// Null when BindingContext is unset or of another type, so OnAppearing skips Init.
        /// </summary>
        private ViewModels.ServicePaymentFavoriteSelectionViewModel _vm { get { return BindingContext as ViewModels.ServicePaymentFavoriteSelectionViewModel; } }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }
    }
}
