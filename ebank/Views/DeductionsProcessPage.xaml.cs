/*
 * Builds a two-step guided hint for this Xamarin.Forms page and hands it to the bound
 * DeductionsViewModel. The constructor queues a SHOW step over the deductions list, followed by a
 * HIDE step. When the page appears, the view model is initialized. A tap passes the queued steps
 * to the view model's TapCommand.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeductionsProcessPage
    {
        private double time = 0;
        public DeductionsProcessPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        /// <summary>
        /// Evaluated on every access; null when BindingContext is not a DeductionsViewModel.
        /// </summary>
        private DeductionsViewModel _vm => this.BindingContext as DeductionsViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
                await _vm.Init();
        }

        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public void FillCaseView()
        {
            var item = new ShowCaseViewModel();
            item.Action = "SHOW";
            item.ViewName = this.xDeductionsList;
            item.TextHorizontalPosition = HorizontalPosition.Center;
            item.TextVerticalPosition = VerticalPosition.Top;
            item.ViewTex = "Haga clic aquí. \n Para seleccionar alguna de las dedcucciones aplicadas para ver más detalles.\n ⇓";
            item.time = time;
            CaseViewList.Add(item);

            // Moves time from 0 to 5, so the HIDE step is timed 5 after SHOW.
            time = time += 5;

            var item2 = new ShowCaseViewModel();
            item2.Action = "HIDE";
            item2.time = time;
            CaseViewList.Add(item2);
            // Resetting to 0 makes another call start at 0 again, though it appends to the same
            // list.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
