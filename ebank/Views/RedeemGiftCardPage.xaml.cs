/*
 * Page code that calls its view model's Init each time the page appears, and immediately drops
 * focus from the old-amount field when it gains it.
 */
using ebank.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemGiftCardPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// This yields null when BindingContext is not a RedeemGiftCardViewModel, so OnAppearing
        /// then skips Init.
        /// </summary>
        private RedeemGiftCardViewModel _vm => BindingContext as RedeemGiftCardViewModel;

        public RedeemGiftCardPage()
        {
            InitializeComponent();

            this.On<iOS>().SetUseSafeArea(true);

            // Unfocusing as soon as focus arrives keeps the user from typing into the old-amount
            // field.
            this.txtOldAmount.Focused += (sender, e) =>
            {
                this.txtOldAmount.Unfocus();
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (this._vm != null)
            {
                await this._vm.Init();
            }
		}
    }
}
