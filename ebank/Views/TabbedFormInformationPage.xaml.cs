/*
 * Shows a tabbed form whose tabs depend on flags from the view model bound to the page. On each
 * appearance it awaits the view model's Init, closes and locks the side menu, then adds the
 * personal, address and children tabs whose flags are set, followed by the end tab, binding each
 * to its child view model. Tab pages are created once per page instance and reused, so later
 * appearances only rebind them.
 */
using ebank.ViewModels;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedFormInformationPage : TabbedPage
    {
        /// <summary>
        /// Kept for the page's lifetime so the Contains checks below recognise tabs added on an
        /// earlier appearance.
        /// </summary>
        private ProfilePage _profilePage = new ProfilePage();
        private AddressPage _addressPage = new AddressPage();
        private PersonChildrensPage _personChildrensPage = new PersonChildrensPage();
        private TabbedEndPage _tabbedEndPage = new TabbedEndPage();
        public TabbedFormInformationPage()
        {
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        private TabbedFormInformationViewModel _vm
        {
            get { return BindingContext as TabbedFormInformationViewModel; }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
                await _vm.Init();
            // The app's MainPage must be a MasterDetailPage here; the menu is hidden and swiping
            // it open is disabled while the form shows.
            var masterDetailPage = Application.Current.MainPage as MasterDetailPage;
            masterDetailPage.IsPresented = false;
            masterDetailPage.IsGestureEnabled = false;

            // Without a view model no tabs are added, though the menu stays locked.
            if (_vm == null)
                return;

            if (_vm.ShowPersonalSection)
            {
                // Adding only when absent keeps one copy per tab across appearances; a tab stays
                // once added even if its flag later becomes false.
                if (!TabbedPage.Children.Contains(_profilePage))
                    TabbedPage.Children.Add(_profilePage);
                _profilePage.BindingContext = _vm.profileViewModel;
            }
             
            if (_vm.ShowAddressSection)
            {
                if (!TabbedPage.Children.Contains(_addressPage))
                    TabbedPage.Children.Add(_addressPage);
                _addressPage.BindingContext = _vm.addressViewModel;
            }

            if (_vm.ShowChildrenSection)
            {
                if (!TabbedPage.Children.Contains(_personChildrensPage))
                    TabbedPage.Children.Add(_personChildrensPage);
                _personChildrensPage.BindingContext = _vm.personChildrenViewModel;
            }
            // Added after the optional tabs, so on first appearance it comes last.
            if (!TabbedPage.Children.Contains(_tabbedEndPage))
                TabbedPage.Children.Add(_tabbedEndPage);
            _tabbedEndPage.BindingContext = _vm.tabbedEndViewModel;
           
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnAppearing();

            // Returning true consumes the back press, so the back button does not leave the form.
            return true;
        }

        static AddressViewModel addressViewModel = App.Container.Resolve<AddressViewModel>();
        static PersonChildrenViewModel personChildrenViewModel = App.Container.Resolve<PersonChildrenViewModel>();
        static TabbedEndViewModel tabbedEndViewModel = App.Container.Resolve<TabbedEndViewModel>();

    }
}
