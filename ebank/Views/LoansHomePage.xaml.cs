/*
 * Hosts the loans home screen, whose behavior comes from a LoansHomeViewModel in BindingContext.
 * The constructor builds a two-step guided tour; tapping hands it to TapCommand, appearing runs
 * Init, and back presses go to HomeCommand.
 */
using ebank.Helpers;
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace ebank.Views
{
    public partial class LoansHomePage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Null whenever BindingContext is not a LoansHomeViewModel.
        /// </summary>
        private LoansHomeViewModel _vm => BindingContext as LoansHomeViewModel;

        /// <summary>
        /// Running offset for tour steps; each step takes the current value, then it advances.
        /// </summary>
        private double time = 0;

        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public LoansHomePage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            FillCaseView();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if(_vm != null) await _vm.Init();
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                // Returning true consumes the press so the platform does not also pop the page.
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        public void FillCaseView()
        {
            ShowCaseViewModel Menu = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xMenu,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Menú principal del módulo de crédito, puede seleccionar cualquier opción. \n ⇓ ",
                time=time
            };
            CaseViewList.Add(Menu);
            // The menu step is stamped 0, so the hide step gets 5.
            time = time + 5;

            ShowCaseViewModel Hide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide);
            // Reset so a later call starts again at 0.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the whole ordered list, SHOW first and HIDE second.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
