/*
 * Country selection page that builds its XAML view, keeps iOS content inside the safe area, and
 * asks its bound view model to initialise each time it appears.
 */
using ebank.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountrySelectionPage : ebank.Views.Renderers.GradientContentPage
    {
        public CountrySelectionPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Re-read from BindingContext on each access, so it is null when no context is set or the
        /// context is another type.
        /// </summary>
        private CountrySelectionViewModel _vm => BindingContext as CountrySelectionViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
            {
                // Runs on every appearance, not only the first.
                await _vm.Init();
            }
        }
    }
}
