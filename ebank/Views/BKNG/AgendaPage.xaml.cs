/*
 * Code-behind for an agenda page that builds a timed list of guided-tour steps at construction and
 * hands that list to the bound view model when a tap gesture fires. Each step either shows a hint
 * text beside a named frame or button or hides it. The view model is read from BindingContext on
 * every use: the page runs its async Init when appearing and routes the hardware back button to
 * its HomeCommand.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;


namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage
    {
        /// <summary>
        /// Running time offset stamped into each step; it starts at 0 and FillCaseView advances it
        /// between steps.
        /// </summary>
        private double time;

        /// <summary>
        /// Filled once from the constructor; the same list instance is passed to TapCommand on
        /// every tap.
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public AgendaPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // Must come after InitializeComponent, because FillCaseView reads the named elements
            // such as xDateFrame, which are assigned there.
            FillCaseView();
        }

        /// <summary>
        /// The cast runs on every access and yields null when BindingContext is not an
        /// AgendaViewModel, which is what the null checks below test.
        /// </summary>
        AgendaViewModel _vm => BindingContext as AgendaViewModel;

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (_vm !=null)
            {
                // OnAppearing is async void, so the page does not wait for Init to finish.
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                // Returning true consumes the back press so the platform does not pop the page
                // itself; navigation is left to HomeCommand.
                _vm.HomeCommand.Execute(null);
                return true;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Each target gets a SHOW step, then a HIDE step 5 later, then the next SHOW 0.1 after
        /// that. Traced: date 0 to 5, site 5.1 to 10.1, service 10.2 to 15.2, professional 15.3 to
        /// 20.3, back button 20.4 to 25.4, search 25.5 to 30.5, twelve entries in all. The list is
        /// never cleared, so a second call appends a further twelve entries.
        /// </summary>
        public void FillCaseView()
        {
            var showcaseEvent1 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xDateFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Seleccione fecha de reserva",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent1);

            time = time + 5;

            var showcaseEvent2 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent2);

            time = time + 0.1;

            var showcaseEvent3 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSiteFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Seleccione el lugar de la reserva.",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent3);

            time = time + 5;

            var showcaseEvent4 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent4);

            time = time + 0.1;

            var showcaseEvent5 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xServiceFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Seleccione el servicio a reservar. ",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent5);

            time = time + 5;

            var showcaseEvent6 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent6);

            time = time + 0.1;

            var showcaseEvent7 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xProfessionalFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Seleccione el profesional a cargo. ",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent7);

            time = time + 5;

            var showcaseEvent8 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent8);

            time = time + 0.1;

            var showcaseEvent11 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xBackButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cancelar el proceso.\n Haga clic aquí. \n ⇓",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent11);

            time = time + 5;

            var showcaseEvent12 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent12);

            time = time + 0.1;

            var showcaseEvent13 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSearchButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Haga clic aquí. \n Si desea buscar evento .\n ⇓",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent13);

            time = time + 5;

            var showcaseEvent14 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = this.time
            };
            CaseViewList.Add(showcaseEvent14);

            // Resets the offset so that a later call starts its timeline again from 0.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the whole step list; playing the steps is left to TapCommand.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
