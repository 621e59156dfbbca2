/*
 * Backs the agenda reservation screen: it turns on the iOS safe area, passes appearance and
 * back-button events to its bound view model, and builds a timed guided tour of the form's fields.
 * The constructor loads the XAML, then calls FillCaseView, which needs the named elements to exist
 * already. FillCaseView appends alternating SHOW and HIDE steps to CaseViewList, and a tap hands
 * that whole list to the view model's TapCommand. The view model is read from BindingContext on
 * each use, so OnAppearing skips Init and the back button falls back to default behaviour while no
 * matching binding context is set.
 */
using ebank.Helpers;
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaReservationPage : Renderers.GradientContentPage
    {
        public AgendaReservationPage()
        {
            // Must run before FillCaseView, because the steps store the x-named elements, which
            // are only assigned when the XAML is loaded.
            InitializeComponent();
          
            // Keeps the page content inside the iOS safe area; this platform-specific setting
            // applies only on iOS.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            FillCaseView();
        }
        /// <summary>
        /// Ordered steps of the tour, built in the constructor and handed as one list to
        /// TapCommand.
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        /// <summary>
        /// The as-cast gives null when there is no binding context or it is another type.
        /// </summary>
        AgendaReservationViewModel _vm { get => BindingContext as AgendaReservationViewModel; }
        /// <summary>
        /// Running offset stamped onto each step as it is created; it only grows while the list is
        /// being built.
        /// </summary>
        private double time = 0;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                // Init is awaited on every appearance, including when the user navigates back to
                // this page.
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                // Returning true marks the back press as handled, so the default pop is skipped
                // and HomeCommand decides where to go.
                _vm.HomeCommand.Execute(null);
                return true;
            }
            else
                return base.OnBackButtonPressed();
        }


        /// <summary>
        /// Each element gets a SHOW step at offset t with its caption, then a HIDE step at t+5; the
        /// next SHOW starts at t+5.1. Traced: title 0/5, date 5.1/10.1, site 10.2/15.2, service
        /// 15.3/20.3, professional 20.4/25.4, back button 25.5/30.5, process button 30.6/35.6,
        /// giving 14 steps.
        /// </summary>
        public void FillCaseView()
        {
            ShowCaseViewModel case0 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xTittleFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Evento a reservar",
                time = time
            };
            CaseViewList.Add(case0);
            time += 5;

            ShowCaseViewModel case1 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(case1);

            time += 0.1;

            ShowCaseViewModel case2 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xDateFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Fecha a reservar",
                time = time
            };
            CaseViewList.Add(case2);
            time += 5;

            ShowCaseViewModel case3 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(case3);

            time += 0.1;

            ShowCaseViewModel case4 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xSiteFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Lugar a reservar.",
                time = time
            };
            CaseViewList.Add(case4);
            time += 5;

            ShowCaseViewModel case5 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(case5);

            time += 0.1;


            ShowCaseViewModel case6 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xServiceFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Servicio a reservar. ",
                time = time
            };
            CaseViewList.Add(case6);
            time += 5;

            ShowCaseViewModel case7 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(case7);

            time += 0.1;


            ShowCaseViewModel case8 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xProfessionalFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Profesional a reservar. ",
                time = time
            };
            CaseViewList.Add(case8);
            time += 5;

            ShowCaseViewModel case9 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(case9);

            time += 0.1;

            // The two buttons put their caption above the element with a down arrow, while the
            // field captions sit below with an up arrow.
            ShowCaseViewModel case10 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xBackButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea salir del proceso.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(case10);


            time += 5;

            ShowCaseViewModel case11 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(case11);
            time += 0.1;

            ShowCaseViewModel case12 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xProcessButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Haga clic aquí. \n Si desea cancelar evento .\n ⇓",
                time = time
            };
            CaseViewList.Add(case12);
            time += 5;

            ShowCaseViewModel case13 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(case13);


            // Resets the offset to zero; a second call would start again at 0 but would still
            // append to the existing list.
            time = 0;

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the whole step list; how the steps are played out is up to TapCommand.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
