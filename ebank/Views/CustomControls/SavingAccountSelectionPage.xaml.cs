/*
 * Page that keeps its content inside the iOS safe area and, each time it appears, runs Init on its
 * bound saving-account selection view model.
 */
using ebank.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavingAccountSelectionPage : Renderers.GradientContentPage
    {
        public SavingAccountSelectionPage()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        /// <summary>
        /// Re-read on each access; null when BindingContext is unset or of another type, so
        /// OnAppearing then skips Init.
        /// </summary>
        private SavingAccountSelectionViewModel _vm => BindingContext as SavingAccountSelectionViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                // Runs on every appearance, not just the first.
                await _vm.Init();
            }
        }
    }
}
