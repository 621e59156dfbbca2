/*
 * Runs the code-behind of a service payment screen. It applies the iOS safe area, keeps two amount
 * entries from holding focus, and asks its view model to initialize each time the page appears. At
 * construction it also builds a timed list of showcase steps, each of which highlights one control
 * with a caption and then hides it. A tap gesture hands that list to the view model's TapCommand.
 * The shared time field stamps each step and is reset to zero once the list is built.
 */
using ebank.Models;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePaymentPage : GradientContentPage
    {

        /// <summary>
        /// Running timestamp used while building the showcase list: each SHOW step is stamped with
        /// it, then it advances 5 to stamp the matching HIDE, then 0.1 to start the next step.
        /// </summary>
        private double time = 0;
        /// <summary>
        /// Filled by the constructor through FillCaseView with twenty entries, ten SHOW and ten
        /// HIDE, in time order; the same instance is handed to the view model on every tap.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public ServicePaymentPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Releasing focus as soon as it is gained means this amount entry cannot stay focused
            // for editing; txtOldAmount1 below gets the same handler.
            txtOldAmount.Focused += (object sender, FocusEventArgs e) => {
                txtOldAmount.Unfocus();
            };
            txtOldAmount1.Focused += (object sender, FocusEventArgs e) => {
                txtOldAmount1.Unfocus();
            };
            // Must run after InitializeComponent, because every SHOW step references named XAML
            // controls that are only assigned there.
            FillCaseView();
        }

        /// <summary>
        /// Null when the binding context is missing or of another type; OnAppearing checks for this
        /// and skips Init in that case.
        /// </summary>
        private ServicePaymentViewModel _vm => BindingContext as ServicePaymentViewModel;
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Init is awaited on every appearance, not just the first, so returning to the page
            // runs it again.
            if (_vm != null) { await _vm.Init(); }
        }

        private void RadioButton_Clicked(object sender, EventArgs e)
        {
            txtLookupValue.Unfocus();
        }

        /// <summary>
        /// Appends steps in the order a user meets the controls: service button, name picker,
        /// search button, lookup entry, response list, pay amount, payment mode selection and
        /// details, then the cancel and process buttons. The list is not cleared, so a second call
        /// would add another twenty entries.
        /// </summary>
        public void FillCaseView()
        {
            // SHOW steps name the control to highlight, the caption placement and the caption
            // text; HIDE steps carry only Action and time.
            ShowCaseViewModel Step1 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xServicePaymentButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Servicio seleccionado para pagar.",
                time = time


            };
            CaseViewList.Add(Step1);
            // With a 5-second display and a 0.1 gap, step n shows at 5.1 × (n − 1): step 1 shows
            // at 0 and hides at 5, step 2 shows at 5.1, step 3 at 10.2.
            time += 5;
            ShowCaseViewModel Step1_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step1_1);
            time += 0.1; 



            ShowCaseViewModel Step2 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xServicePaymentNamePicker,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Tipo de búsqueda para el tipo de servicio seleccionado.",
                time = time


            };
            CaseViewList.Add(Step2);
            time += 5;
            ShowCaseViewModel Step2_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step2_1);
            time += 0.1;



            ShowCaseViewModel Step3 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xSearchServiceButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Consultar recibos de servicio seleccionado.",
                time = time


            };
            CaseViewList.Add(Step3);
            time += 5;
            ShowCaseViewModel Step3_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step3_1);
            time += 0.1;

            ShowCaseViewModel Step4 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = txtLookupValue,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingrese el identificador del tipo de servicio seleccionado. ",
                time = time


            };
            CaseViewList.Add(Step4);
            time += 5;
            ShowCaseViewModel Step4_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step4_1);
            time += 0.1;



            // From here captions sit above the control with a downward arrow
            // (VerticalPosition.Top), where the first four steps place them below with an upward
            // arrow.
            ShowCaseViewModel Step5 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xServicePaymentResponseList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Detalles de recibos pendientes.\n ⇓",
                time = time


            };
            CaseViewList.Add(Step5);
            time += 5;
            ShowCaseViewModel Step5_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step5_1);
            time += 0.1;



            ShowCaseViewModel Step6 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xPayAmountEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Monto total que se debe de cancelar.\n ⇓",
                time = time


            };
            CaseViewList.Add(Step6);
            time += 5;
            ShowCaseViewModel Step6_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step6_1);
            time += 0.1;



            ShowCaseViewModel Step7 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xPayentModeSelection,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Aquí seleccione el modo de pago que se desea Ahorros o Crédito.\n ⇓",
                time = time


            };
            CaseViewList.Add(Step7);
            time += 5;
            ShowCaseViewModel Step7_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step7_1);
            time += 0.1;



            ShowCaseViewModel Step8 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xPayentModeDefinitions,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Detalles de modo de pago seleccionado.\n Complete la información que falte\n⇓",
                time = time


            };
            CaseViewList.Add(Step8);
            time += 5;
            ShowCaseViewModel Step8_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step8_1);
            time += 0.1;


            // The caption moves to the right here, and to the left for the process button, where
            // every earlier step is centered.
            ShowCaseViewModel Step9 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xCancelButton,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cancelar el proceso.\n Haga clic aquí. \n ⇓",
                time = time


            };
            CaseViewList.Add(Step9);
            time += 5;
            ShowCaseViewModel Step9_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step9_1);
            time += 0.1;


            ShowCaseViewModel Step10 = new ShowCaseViewModel()
            {

                Action = "SHOW",
                ViewName = xProcessButton,
                TextHorizontalPosition = HorizontalPosition.Left,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cambiar cuota de la cuenta.\n Haga clic aquí. \n ⇓",
                time = time


            };
            CaseViewList.Add(Step10);
            time += 5;
            ShowCaseViewModel Step10_1 = new ShowCaseViewModel()
            {

                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Step10_1);
            // Step 10 shows at 45.9 and hides at 50.9, within floating-point rounding of the
            // repeated 0.1 additions. Resetting to 0 makes any later call start a new timeline
            // from zero instead of continuing from 50.9.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the whole prebuilt list; the timing and the SHOW/HIDE handling happen in the
            // view model's command.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }



}
