/*
 * Shows the gift-card page, keeps its content inside the iOS safe area, and reloads the bound view
 * model each time the page appears.
 */
using System;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftCardsPage : Renderers.GradientContentPage
    {
        public GiftCardsPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Null when the BindingContext is unset or is not a GiftCardsViewModel, so OnAppearing
        /// then skips Init.
        /// </summary>
        private GiftCardsViewModel _vm => BindingContext as GiftCardsViewModel;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
                await _vm.Init();
        }
    }
}
