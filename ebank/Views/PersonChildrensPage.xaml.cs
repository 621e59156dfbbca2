/*
 * Code-behind for a page that, each time it appears, awaits initialization of its bound
 * PersonChildrenViewModel and hands taps to that view model's TapCommand along with the page's
 * ShowCaseViewModel list.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ebank.ViewModels;
using ebank.Models.Base;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonChildrensPage 
    {
        public PersonChildrensPage()
        {
            InitializeComponent();
            // Keeps content inside the iOS safe area; other platforms ignore this setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);

            FillCaseView();
        }


        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        /// <summary>
        /// Re-reads BindingContext on every access, yielding null when the context isn't a
        /// PersonChildrenViewModel.
        /// </summary>
        private PersonChildrenViewModel _vm => BindingContext as PersonChildrenViewModel;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
                await _vm.Init();
        }
        public void FillCaseView()
        { }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
