/*
 * Code-behind for a voting page that builds a timed list of show and hide steps, each pointing at
 * one of the page's views with a caption and a start time. That list goes to the view model's tap
 * command when the tap gesture fires. The constructor builds the list once, after the XAML views
 * exist. OnAppearing initialises the bound view model and gives it a command that scrolls the
 * candidate list to its first item. The back button is routed to the view model's home command.
 */
using ebank.Models.Base;
using ebank.Views.Renderers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VotingProcessPage : GradientContentPage
    {
        /// <summary>
        /// Running offset used only while FillCaseView builds steps: each SHOW step adds 5, each
        /// HIDE step adds 0.1, and it is reset to 0 when the list is complete.
        /// </summary>
        double time = 0;

        /// <summary>
        /// Filled once from the constructor; FillCaseView appends to it rather than replacing it.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
       

        public VotingProcessPage()
        {

            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            // Must follow InitializeComponent, because the steps reference the named views
            // xHeaderFrame, candidates, xNextButton and xExitButton, which are assigned there.
            FillCaseView();

        }


        /// <summary>
        /// Null whenever BindingContext is not a VotingProcessViewModel, which is why the overrides
        /// check it.
        /// </summary>
        ViewModels.VotingProcessViewModel _vm => BindingContext as ViewModels.VotingProcessViewModel;


        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
            {
                await _vm.Init();

                // Assigned only after Init completes; ScrollTo(0, -1, ...) targets item 0 with no
                // group and animates.
                _vm.ScrollToTop = new Command(() =>
                { candidates.ScrollTo(0, -1, ScrollToPosition.Start, true); });

            }
        }

        protected override bool OnBackButtonPressed()
        {

            if (_vm != null)
            {
            
                _vm.HomeCommand.Execute(null);
                // Returning true marks the press as handled, so the default back navigation does
                // not run.
                return true;
            }
            else

                return base.OnBackButtonPressed();
        }

        public void FillCaseView()
        {


            ShowCaseViewModel ShowSelectHeader = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xHeaderFrame,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Selecciona aquí. \n Para marcar el voto para esta papeleta como NULO . ",
                time=time
            };

            CaseViewList.Add(ShowSelectHeader);
            // Worked timeline: header SHOW at 0, HIDE at 5; candidates SHOW at 5.1, HIDE at 10.1;
            // next button SHOW at 10.2, HIDE at 15.2; exit button SHOW at 15.3, HIDE at 20.3.
            time += 5;


            // HIDE steps carry only a time, with no view or caption.
            ShowCaseViewModel HideSelectHeader = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(HideSelectHeader);
            time += .1;

            ShowCaseViewModel ShowCandidatesList = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = candidates,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Selecciona aquí su candidato preferido. ",
                time = time
            };

            CaseViewList.Add(ShowCandidatesList);
            time += 5;


            ShowCaseViewModel HideCandidatesList = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };


            CaseViewList.Add(HideCandidatesList);
            time += .1;

            ShowCaseViewModel ShowNextCandidateButton = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xNextButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea pasar de papeleta dale Siguiente Papeleta y si es la última dale Validar Votación \n ⇓",
                time = time
            };


            CaseViewList.Add(ShowNextCandidateButton);
            time += 5;

            ShowCaseViewModel HideNextCandidateButton = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(HideNextCandidateButton);
            time += .1;

            ShowCaseViewModel ShowExitProcessButton = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xExitButton,
                TextHorizontalPosition = HorizontalPosition.Left,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea abandonar la encuesta.\n Haga clic aquí. \n ⇓",
                time = time
            };

            CaseViewList.Add(ShowExitProcessButton);
            time += 5;

            ShowCaseViewModel HideExitProcessButton = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(HideExitProcessButton);

            // The stored steps already hold their own times, so resetting does not change them.
            time = 0;


        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            // Relies on BindingContext being a VotingProcessViewModel.
            _vm.TapCommand.Execute(CaseViewList);



        }
    }


}
