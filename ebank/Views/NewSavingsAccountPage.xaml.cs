/*
 * Builds a timed walkthrough for the new-savings-account form. The constructor fills a list of
 * alternating SHOW and HIDE steps, each with a start time and, for SHOW, a target control and hint
 * text. A tap passes that list to the view model's TapCommand. When the page appears, it awaits
 * the view model's Init if the binding context is a NewSavingsAccountsViewModel.
 */
using System;
using System.Collections.Generic;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ebank.Models.Base;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSavingsAccountPage
    {
        /// <summary>
        /// Running start time used while building the steps. It is set back to 0 at the end of
        /// FillCaseView, so a later call starts its timeline from zero again.
        /// </summary>
        private double time;


        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        /// <summary>
        /// Evaluated on every access, so it follows later BindingContext changes. It yields null
        /// when the context is of another type.
        /// </summary>
        private NewSavingsAccountsViewModel _vm => BindingContext as NewSavingsAccountsViewModel;

        public NewSavingsAccountPage()
        {
            InitializeComponent();
            // Keeps page content inside the iOS safe area. On other platforms the call has no
            // effect.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Must run after InitializeComponent, because the steps capture the x-named controls
            // that InitializeComponent assigns.
            FillCaseView();
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Init only runs when the binding context is the expected view model type.
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        /// <summary>
        /// With the increments below, the steps start at 0, 5, 5.1, 10.1, 10.2, 15.2, 15.3, 20.3,
        /// 20.4 and 25.4. Each hint is shown for 5 units and followed by a 0.1 gap. A second call
        /// appends ten more steps to the same list.
        /// </summary>
        public void FillCaseView()
        {
            ShowCaseViewModel Case1 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xAccountTypePicker,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para seleccionar tipo de cuenta de ahorros. ",
                time = time
            };
            CaseViewList.Add(Case1);
            // The following HIDE step starts 5 units after this SHOW step.
            time += 5;

            ShowCaseViewModel Case2 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Case2);
            // Short gap between hiding one hint and showing the next.
            time += 0.1;

            ShowCaseViewModel Case3 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xDescriptionEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingresa aquí alguna descripción para la creación de su cuenta de ahorros.",
                time = time
            };
            CaseViewList.Add(Case3);
            time += 5;

            ShowCaseViewModel Case4 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Case4);
            time += 0.1;

            ShowCaseViewModel Case5 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xPeriodicityEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingresa aquí el monto que se quiere ahorrar.",
                time = time
            };
            CaseViewList.Add(Case5);
            time += 5;

            ShowCaseViewModel Case6 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Case6);
            time += 0.1;

            // Text is placed above the button so that the trailing arrow points down at it.
            ShowCaseViewModel Case7 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xCancelButton,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Haga clic aquí. \n  Si desea cancelar el proceso. \n ⇓ ",
                time = time
            };
            CaseViewList.Add(Case7);
            time += 5;

            ShowCaseViewModel Case8 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Case8);
            time += 0.1;

            ShowCaseViewModel Case9 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xConfirmButton,
                TextHorizontalPosition = HorizontalPosition.Left,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Haga clic aquí. \n Si desea crear la cuenta de ahorro.\n ⇓ ",
                time = time
            };
            CaseViewList.Add(Case9);
            time += 5;

            ShowCaseViewModel Case10 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Case10);
            time = 0;
        }

        
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The whole ordered list goes to the command, which handles playback of the steps.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
