/*
 * Code-behind for the savings-transfer page. It turns on the iOS safe area and drops focus from
 * three balance entries. It awaits the bound view model's Init each time the page appears, and
 * builds a timed list of SHOW/HIDE help steps. The constructor fills that list once, and a tap
 * passes the whole list to the view model's TapCommand.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using ebank.Models.Base;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.PlatformConfiguration;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSavingsAccountPage
    {        
        /// <summary>
        /// Running start time stamped on each step. It grows by 5 after each SHOW and by 0.1 after
        /// each HIDE, and FillCaseView resets it to 0 when it finishes.
        /// </summary>
        private double time;
        /// <summary>
        /// Holds 16 steps (8 SHOW, 8 HIDE) after the constructor runs. Each further call to
        /// FillCaseView appends another 16.
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public TransferSavingsAccountPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            // The handler calls Unfocus as soon as any of these three entries gains focus, so they
            // cannot stay focused for editing.
            txtFromCapitalBalance.Focused += UnfocusedEntry;
            txtFromInterestBalance.Focused += UnfocusedEntry;
            txtToCapitalBalance.Focused += UnfocusedEntry;

            FillCaseView();

        }
        /// <summary>
        /// Re-evaluated on every access. It is null whenever BindingContext is not a
        /// TransferSavingsAccountsViewModel.
        /// </summary>
        private TransferSavingsAccountsViewModel _vm => BindingContext as TransferSavingsAccountsViewModel;
        protected void UnfocusedEntry(object sender, FocusEventArgs e)
        {
            (sender as Xamarin.Forms.Entry).Unfocus();
        }
        /// <summary>
        /// Init is awaited on every appearance, not only the first. The null check skips it when no
        /// matching view model is bound.
        /// </summary>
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
            // SHOW steps name the target view, the text placement and the message. With the
            // increments below, step k's SHOW starts at (k-1)×5.1 and its HIDE 5 later: 0 and 5,
            // 5.1 and 10.1, up to 35.7 and 40.7 for the eighth.
            var item1 = new ShowCaseViewModel() { Action = "SHOW", ViewName = xSavingSelectionButton, TextHorizontalPosition = HorizontalPosition.Center, TextVerticalPosition = VerticalPosition.Bottom, ViewTex = "⇑ \n Haga clic aquí. \n Para seleccionar cuenta para traslado de ahorro. ", time = this.time };
            CaseViewList.Add(item1); time += 5;
            // A HIDE step carries only an action and a time. The 0.1 gap separates it from the
            // next SHOW.
            ShowCaseViewModel item1_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item1_1); time += .1;


            var item2 = new ShowCaseViewModel() { Action = "SHOW", ViewName = txtFromCapitalBalance, TextHorizontalPosition = HorizontalPosition.Center, TextVerticalPosition = VerticalPosition.Bottom, ViewTex = "⇑ \n Saldo actual de la cuenta disponible para traslado.", time = this.time };
            CaseViewList.Add(item2); time += 5;
            ShowCaseViewModel item2_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item2_1); time += .1;

            var item3 = new ShowCaseViewModel() { Action = "SHOW", ViewName = xSecondSavingSelectionButton, TextHorizontalPosition = HorizontalPosition.Center, TextVerticalPosition = VerticalPosition.Bottom, ViewTex = "⇑ \n Haga clic aquí. \n Para seleccionar cuenta destino a la cual queremos trasladar el ahorro. ", time = this.time };
            CaseViewList.Add(item3); time += 5;
            ShowCaseViewModel item3_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item3_1); time += .1;

            var item4 = new ShowCaseViewModel() { Action = "SHOW", ViewName = txtToCapitalBalance, TextHorizontalPosition = HorizontalPosition.Center, TextVerticalPosition = VerticalPosition.Bottom, ViewTex = "⇑ \n Saldo actual de la cuenta destino.", time = this.time };
            CaseViewList.Add(item4); time += 5;
            ShowCaseViewModel item4_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item4_1); time += .1;



            // From here on the text is placed at the Top, so the arrow in the message points down
            // (⇓) toward the view. The earlier Bottom steps use ⇑.
            var item5 = new ShowCaseViewModel() { Action = "SHOW", ViewName = xDescriptionEntry, TextHorizontalPosition = HorizontalPosition.Center, TextVerticalPosition = VerticalPosition.Top, ViewTex = "Ingresa aquí un detalle para el movmiento de ahorro que desea realizar.\n ⇓", time = this.time };
            CaseViewList.Add(item5); time += 5;
            ShowCaseViewModel item5_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item5_1); time += .1;

            var item6 = new ShowCaseViewModel() { Action = "SHOW", ViewName = xAmountTransactionEntry, TextHorizontalPosition = HorizontalPosition.Center, TextVerticalPosition = VerticalPosition.Top, ViewTex = "Ingresa aquí el monto que deseas trasladar de cuenta.\n ⇓", time = this.time };
            CaseViewList.Add(item6); time += 5;
            ShowCaseViewModel item6_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item6_1); time += .1;

            var item7 = new ShowCaseViewModel() { Action = "SHOW", ViewName = xCancelButton, TextHorizontalPosition = HorizontalPosition.Right, TextVerticalPosition = VerticalPosition.Top, ViewTex = "Si desea cancelar el proceso.\n Haga clic aquí. \n ⇓", time = this.time };
            CaseViewList.Add(item7); time += 5;
            ShowCaseViewModel item7_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item7_1); time += .1;

            var item8 = new ShowCaseViewModel() { Action = "SHOW", ViewName = xConfirmButton, TextHorizontalPosition = HorizontalPosition.Left, TextVerticalPosition = VerticalPosition.Top, ViewTex = "Si desea cambiar cuota de la cuenta.\n Haga clic aquí. \n ⇓", time = this.time };
            CaseViewList.Add(item8); time += 5;
            // The final HIDE is not followed by an increment. The reset below means a repeated
            // call starts its times at 0 again.
            ShowCaseViewModel item8_1 = new ShowCaseViewModel() { Action = "HIDE", time = this.time }; CaseViewList.Add(item8_1);
            time = 0;
        }
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // The step list is the command parameter.
            _vm.TapCommand.Execute(CaseViewList);
        }

    }

}
