/*
 * Shows the profile screen inside the iOS safe area, reads its view model from BindingContext,
 * loads it on appearing and sends the back button to the home command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : GradientContentPage
    {
        public ProfilePage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }

        public ProfilePage(ProfileViewModel _pvm)
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
        }

        /// <summary>
        /// Null when BindingContext is unset or holds another type, so both overrides check it
        /// first.
        /// </summary>
        ProfileViewModel _vm
        {
            get
            {
                return BindingContext as ProfileViewModel;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // An empty ID number is taken to mean the data has not loaded yet, so Init runs only
            // until that field is filled.
            if (_vm != null && string.IsNullOrEmpty(_vm.Person_IdNumber))
            {
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
            }

            // Returning true consumes the press, so the default back navigation does not also run.
            return true;
        }
    }
}
