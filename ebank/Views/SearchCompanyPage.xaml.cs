/*
 * Runs a company search page that binds a resolved view model when needed, initializes it, then
 * plays a logo intro and pulses the search control while the page stays visible. The constructor
 * builds a timed tutorial script of show and hide steps for the search field, search button and QR
 * frame. A tap hands that script to the view model's tap command. The hardware back button
 * triggers log out instead of going back.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchCompanyPage : Renderers.GradientContentPage
    {
        public bool Animation { get; set; }
        private SearchCompanyViewModel _vm => BindingContext as SearchCompanyViewModel;
        /// <summary>
        /// Running offset in seconds used to stamp each tutorial step while FillCaseView builds the
        /// list; it is reset to zero afterwards.
        /// </summary>
        private double time;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public SearchCompanyPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        protected async override void OnAppearing()
        {
            // A view model is resolved only when the binding context is not already a
            // SearchCompanyViewModel.
            if (_vm == null) { BindingContext = App.Container.Resolve<SearchCompanyViewModel>(); }

            base.OnAppearing();

            if (_vm != null)
            {
                await _vm.Init();
            }

            await xLogo.TranslateTo(0, -100, 500);
            await xLogo.RotateYTo(360, 500);

            // The starting scale is captured so each pulse returns to it: a scale of 1 grows to
            // 1.5 and back, one second per cycle.
            double vlnScale = xSearch.Scale;
            Animation = true;

            // The flag is checked only between pulses, so after OnDisappearing clears it the
            // current cycle still finishes.
            while (Animation)
            {

                await xSearch.ScaleTo(vlnScale * 1.5, 500);
                await xSearch.ScaleTo(vlnScale, 500);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                _vm.LogOutCommand.Execute(null);
            });
            // Returning true suppresses the default back navigation.
            return true;
        }
        protected override void OnDisappearing()
        {
            Animation = false;
            base.OnDisappearing();
        }
        public void FillCaseView()
        {
            ShowCaseViewModel VM1 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xSearchPancake,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingrese el  nombre de su compañía aquí.",
                time = time
            };
            CaseViewList.Add(VM1);
            // Each tip shows for 5 seconds and the next starts 0.1 seconds after a hide, giving
            // stamps 0, 5, 5.1, 10.1, 10.2 and 15.2.
            time += 5;

            ShowCaseViewModel VM2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(VM2);
            time += 0.1;
            ShowCaseViewModel VM3 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xSearch,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para buscar su compañía . ",
                time = time
            };
            CaseViewList.Add(VM3);
            time += 5;

            ShowCaseViewModel VM4 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(VM4);
            time += 0.1;
            ShowCaseViewModel VM5 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xQRFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Dando clic aquí.\n Tambien su compañía se puede buscar por código QR .",
                time = time
            };
            CaseViewList.Add(VM5);
            time += 5;

            ShowCaseViewModel VM6 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(VM6);

            // Resetting lets a later call start its stamps from zero again.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
