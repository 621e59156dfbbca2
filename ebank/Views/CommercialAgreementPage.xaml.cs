/*
 * Builds a page that queues a two-step showcase over the agreements list when constructed, and
 * initializes its bound view model each time it appears. A tap hands the queued steps to the view
 * model's tap command. The steps get their timing from the shared time field, which is reset to
 * zero once both are built.
 */
using System;
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommercialAgreementPage : GradientContentPage
    {
        double time = 0;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public CommercialAgreementPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            FillCaseView();
        }

        /// <summary>
        /// Casts BindingContext on every access and yields null when it is another type, which
        /// OnAppearing checks before awaiting Init.
        /// </summary>
        CommercialAgreementViewModel _vm => this.BindingContext as CommercialAgreementViewModel;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        public void FillCaseView()
        {
            ShowCaseViewModel showCaseObject = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xCommercialAgreementsList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Lista de convenios para ver términos y condiciones selecciona uno. \n ⇓",
                time = time
            };
            CaseViewList.Add(showCaseObject);
            // The SHOW step is stamped at 0 and the HIDE step at 5. Resetting time afterwards
            // means another call would append a new pair starting again at 0.
            time += 5;
            ShowCaseViewModel ScrollUpObject = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(ScrollUpObject);
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the list itself, so the command receives both steps in insertion order.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
