/*
 * Builds a code-behind page that prepares a timed walkthrough of its controls and hands it to the
 * view model when the user taps. The constructor loads the XAML, turns on the iOS safe area and
 * makes two amount entries drop focus the moment they get it. It then fills CaseViewList once
 * through FillCaseView. Each time the page appears it awaits the view model's Init, provided the
 * binding context is a ServiceFavoritePaymentViewModel. A tap passes the whole prepared list to
 * the view model's TapCommand, so the list must be filled before any tap.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceFavoritePaymentPage : Renderers.GradientContentPage
    {


        /// <summary>
        /// Running timestamp for the walkthrough steps. FillCaseView advances it as it builds the
        /// list and sets it back to zero when it finishes.
        /// </summary>
        private double time;

        /// <summary>
        /// Reads BindingContext each time it is used, so it is null whenever the context is missing
        /// or of another type.
        /// </summary>
        private ServiceFavoritePaymentViewModel _vm => BindingContext as ServiceFavoritePaymentViewModel;

        /// <summary>
        /// Ordered walkthrough steps, alternating SHOW and HIDE entries. FillCaseView only appends
        /// and never clears, so each further call adds another full set.
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public ServiceFavoritePaymentPage()
        {
            InitializeComponent();
            // Keeps page content clear of the notch and home-indicator areas on iOS. Other
            // platforms ignore this setting.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // Dropping focus at once keeps the keyboard from opening, so the user cannot type into
            // these two amount fields.
            txtOldAmount.Focused += (object sender, FocusEventArgs e) =>
            {
                txtOldAmount.Unfocus();
            };
            txtOldAmount1.Focused += (object sender, FocusEventArgs e) =>
            {
                txtOldAmount1.Unfocus();
            };
            // Run in the constructor so the steps exist before the page can be tapped.
            FillCaseView();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Skips Init when the binding context has not been set to the expected view model.
            if (_vm != null)
            {
                // Runs on every appearance, not just the first, because OnAppearing fires each
                // time the page comes back into view.
                await _vm.Init();
            }
        }
        private void RadioButton_Clicked(object sender, EventArgs e)
        {
            // Clears focus from the lookup entry when a radio button is clicked, which closes its
            // keyboard.
            txtLookupValue.Unfocus();
        }
        /// <summary>
        /// Each control gets a SHOW step, then a HIDE step 5 later, then a 0.1 gap before the next
        /// SHOW. Traced from zero: SHOW at 0, HIDE at 5, SHOW at 5.1, HIDE at 10.1, and so on until
        /// the last HIDE at 45.8. A second call begins again at zero because of the reset at the
        /// end.
        /// </summary>
        public void FillCaseView()
        {
            var data0 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xServicePaymentButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Servicio seleccionado para pagar.",
                time = time
            };
            CaseViewList.Add(data0);

            // Each hint stays up for 5 time units before its HIDE step.
            time += 5;
            var data1 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data1);
            // The 0.1 gap keeps the next SHOW strictly after the HIDE, so the two steps never
            // share a timestamp.
            time += .1;

            var data2 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xServicePaymentNamePicker,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Tipo de búsqueda para el tipo de servicio seleccionado.",
                time = time
            };
            CaseViewList.Add(data2);

            time += 5;
            var data3 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data3);
            time += .1;


            var data4 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = txtLookupValue,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Identificador del tipo de servicio seleccionado. ",
                time = time
            };
            CaseViewList.Add(data4);

            time += 5;
            var data5 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data5);
            time += .1;

            // From this step on, the text sits above its control with a down arrow, instead of
            // below it with an up arrow.
            var data6 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xServicePaymentResponseList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Detalles de recibos pendientes.\n ⇓",
                time = time
            };
            CaseViewList.Add(data6);

            time += 5;
            var data7 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data7);
            time += .1;



            var data8 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xPayAmountEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Monto total que se debe de cancelar.\n ⇓",
                time = time
            };
            CaseViewList.Add(data8);

            time += 5;
            var data9 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data9);
            time += .1;

            var data10 = new ShowCaseViewModel
            {
                Action = "SHOW",
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Aquí seleccione el modo de pago que se desea Ahorros o Crédito.\n ⇓",
                time = time
            };
            CaseViewList.Add(data10);

            time += 5;
            var data11 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data11);
            time += .1;

            var data12 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xPayentModeDefinitions,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Detalles de modo de pago seleccionado.\n Complete la información que falte\n⇓",
                time = time
            };
            CaseViewList.Add(data12);

            time += 5;
            var data13 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data13);
            time += .1;
            
            // Text is aligned right here and left for the next step, toward the side of the button
            // it describes.
            var data14 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xCancelButton,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cancelar el proceso.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(data14);

            time += 5;
            var data15 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data15);
            time += .1;  

            var data16 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xProcessButton,
                TextHorizontalPosition = HorizontalPosition.Left,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cambiar cuota de la cuenta.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(data16);

            time += 5;
            var data17 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(data17);
            // Resets the running time so a later call starts its steps from zero instead of 45.8.
            time = 0; 

             
    }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the list itself to the command, so anything the command does to it shows up
            // on later taps.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
