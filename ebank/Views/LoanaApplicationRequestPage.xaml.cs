/*
 * Builds a timed script for a guided tour of the loan request form and hands it to the page's view
 * model when the user taps. The constructor loads the controls and then fills the script once,
 * using the time field as a running clock. Each time the page appears, the view model's Init is
 * awaited. The tap handler passes the whole script to the view model's TapCommand.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using System;
using System.Collections.Generic;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanaApplicationRequestPage : GradientContentPage
    {
        /// <summary>
        /// Running offset stamped onto each tour step as it is built. It is advanced only inside
        /// FillCaseView and set back to 0 at the end, so each fill starts at 0.
        /// </summary>
        private double time;
        /// <summary>
        /// Ordered tour script: SHOW steps that point at a control, each followed by a HIDE step.
        /// It is built once in the constructor and sent as-is on every tap.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public LoanaApplicationRequestPage()
        {
            InitializeComponent();
            // On iOS, keeps the page content inside the safe area so it stays clear of the notch
            // and home indicator.
            On<iOS>().SetUseSafeArea(true);


            // Must run after InitializeComponent, because the steps hold references to the x-named
            // controls, and those are only set once the XAML has loaded.
            FillCaseView();
        }

        /// <summary>
        /// Null when the BindingContext is missing or is a different type. OnAppearing checks for
        /// this, but the tap handler does not.
        /// </summary>
        LoanaApplicationRequestViewModel _vm => BindingContext as LoanaApplicationRequestViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
            {
                // Runs on every appearance, not just the first, so Init is repeated whenever the
                // user returns to this page.
                await _vm.Init();
            }
        }

        /// <summary>
        /// Adds 16 steps: 8 SHOW/HIDE pairs, in the order the form is filled in. Because time
        /// returns to 0 at the end, calling this again appends a second copy of the same steps with
        /// the same timestamps.
        /// </summary>
        public void FillCaseView()
        {
            var showCase = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xLoanTypeEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Línea de crédito seleccionada en la solucitud. ",
                time = time
            };
            CaseViewList.Add(showCase);
            // Each callout stays visible for 5 units. The HIDE step for the first callout is
            // stamped at 5.
            time = time + 5;
            var showCase7 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase7);
            // A 0.1 gap follows each HIDE, so the next SHOW never shares a timestamp with it. SHOW
            // times run 0, 5.1, 10.2, 15.3, 20.4, 25.5, 30.6 and 35.7.
            time = time + 0.1;
            var showCase1 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xMoneyFormatEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Saldo disponible de línea de crédito seleccionada.",
                time = time
            };
            CaseViewList.Add(showCase1);
            time = time + 5;
            var showCase8 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase8);
            time = time + 0.1;
            var showCase2 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSecondMoneyFormatEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingresa aquí el monto que desea solicitar.",
                time = time
            };

            CaseViewList.Add(showCase2);
            time = time + 5;
            var showCase9 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase9);
            time = time + 0.1;
            var showCase3 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = sTermOrQuota,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para selecionar digitación de  plazo o cuota.",
                time = time
            };

            CaseViewList.Add(showCase3);
            time = time + 5;
            var showCase10 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase10);
            time = time + 0.1;
            var showCase4 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xTermPeriodicityEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = " ⇑ \n Si Selecciona Digitar Plazo ingrese aquí el plazo.",
                time = time
            };

            CaseViewList.Add(showCase4);
            time = time + 5;
            var showCase11 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase11);
            time = time + 0.1;
            // From this step on, the text sits above its control with a downward arrow. The
            // earlier steps placed it below with an upward arrow.
            var showCase5 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSecondTermPeriodicityEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = " Si Selecciona Digitar Cuota ingrese aquí la cuota. \n ⇓ ",
                time = time
            };

            CaseViewList.Add(showCase5);
            time = time + 5;
            var showCase12 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase12);
            time = time + 0.1;
            var showCase6 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xLoanRefundButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Para refundir las operaciones.\n Haga clic aquí. \n ⇓",
                time = time
            };

            CaseViewList.Add(showCase6);

            time = time + 5;
            var showCase13 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase13);
            time = time + 0.1;
            // The last SHOW step, at 35.7. Its HIDE lands at 40.7, which is the length of the
            // whole tour.
            var showCase14 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xPaymentModePicker,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Para seleccionar forma de desembolso.\n Haga clic aquí. \n ⇓",
                time = time
            };

            CaseViewList.Add(showCase14);

            time = time + 5;
            var showCase15 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(showCase15);
            // Resets the clock so a later call to FillCaseView starts again from 0.
            time = 0;

        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Sends the same list instance on every tap. Anything the command does to the list or
            // its steps therefore carries over to later taps.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
