/*
 * Builds a cancellation page for a booked event that binds to a view model for loading, back
 * navigation and taps, and also prepares a timed on-screen tour. The constructor fills a list of
 * show and hide steps, each naming a view, a caption and a start time in seconds. Tapping the page
 * hands that list to the view model's TapCommand. OnAppearing runs the view model's Init each time
 * the page is shown, and the hardware back button is routed to HomeCommand.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ebank.ViewModels;
using ebank.Models.Base;
using ebank.Views.Renderers;

namespace ebank.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaCancellationPage : GradientContentPage
    {
        /// <summary>
        /// Tour steps in the order they were added, filled once by the constructor and passed whole
        /// to TapCommand on each tap.
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        /// <summary>
        /// Running start time while steps are built; each step copies its current value.
        /// </summary>
        private double time = 0;

        public AgendaCancellationPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // Runs after InitializeComponent because the steps hold the named XAML views, which
            // are only assigned by that call.
            FillCaseView();
        }

        /// <summary>
        /// Null when BindingContext is unset or is not an AgendaCancellationViewModel, because of
        /// the as cast.
        /// </summary>
        AgendaCancellationViewModel _vm
        {
            get { return BindingContext as AgendaCancellationViewModel; }
        }

		protected override async void OnAppearing()
		{
            base.OnAppearing();

            // Init only runs once a matching view model is bound, and it runs again on every
            // appearance, not just the first.
            if (_vm != null)
			{
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // With a view model bound, HomeCommand runs and true marks the press as handled, so
            // the default back navigation does not happen.
            if(_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                return true;
            }
            else
                return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Adds 16 steps as SHOW and HIDE pairs over eight targets. Each SHOW lasts 5 seconds and
        /// the next SHOW starts 0.1 seconds after the HIDE. For example, the title shows at 0 and
        /// hides at 5, the date shows at 5.1 and hides at 10.1, and the last HIDE falls at about
        /// 40.7.
        /// </summary>
        public void FillCaseView()
        {
            var _viewModelTitle = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xTitleFrame,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Bottom,
                ViewTex = "⇑ \n Evento reservado",
                time = time
            };
            CaseViewList.Add(_viewModelTitle);

            // The caption stays for 5 seconds, so this HIDE is stamped at 5.
            time = time + 5;

            // HIDE steps carry no view or caption, only a time.
            var _hideModelTitle = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelTitle);

            // The 0.1-second gap separates each HIDE from the next SHOW.
            time = time + .1;

            var _viewModelDate = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xDateFrame,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Bottom,
                ViewTex = "⇑ \n Fecha de reserva",
                time = time
            };
            CaseViewList.Add(_viewModelDate);

            time = time + 5;

            var _hideModelDate = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelDate);

            time = time + .1;

            var _viewModelSite = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSiteFrame,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Bottom,
                ViewTex = "⇑ \n Lugar de la reserva.",
                time = time
            };
            CaseViewList.Add(_viewModelSite);

            time = time + 5;

            var _hideModelSite = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelSite);

            time = time + .1;

            var _viewModelService = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xServiceFrame,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Bottom,
                ViewTex = "⇑ \n Servicio reservado. ",
                time = time
            };
            CaseViewList.Add(_viewModelService);

            time = time + 5;

            var _hideModelService = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelService);

            time = time + .1;

            var _viewModelProfessional = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xProfessionalFrame,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Bottom,
                ViewTex = "⇑ \n Profesional a cargo. ",
                time = time
            };
            CaseViewList.Add(_viewModelProfessional);

            time = time + 5;

            var _hideModelProfessional = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelProfessional);

            time = time + .1;

            // From here the captions sit at the top of their views, with the arrow pointing down,
            // not at the bottom.
            var _viewModelBackButton = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xBackButton,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Top,
                ViewTex = "Seleccione la razón de cancelación. \n ⇓",
                time = time
            };
            CaseViewList.Add(_viewModelBackButton);

            time = time + 5;

            var _hideModelBackButton = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelBackButton);

            time = time + .1;

            // This second SHOW targets xBackButton again with a different caption, starting at
            // about 30.6 seconds.
            var _viewModelProfessionalBackButton = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xBackButton,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Top,
                ViewTex = "Si desea salir del proceso.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(_viewModelProfessionalBackButton);

            time = time + 5;

            var _hideModelProfessionalBackButton = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelProfessionalBackButton);

            time = time + .1;

            // The final target is xCancellationButton, shown from about 35.7 to 40.7 seconds.
            var _viewModelCancelButton = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xCancellationButton,
                TextHorizontalPosition = ebank.Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = ebank.Models.Base.VerticalPosition.Top,
                ViewTex = "Haga clic aquí. \n Si desea cancelar evento .\n ⇓",
                time = time
            };
            CaseViewList.Add(_viewModelCancelButton);

            time = time + 5;

            var _hideModelCancelButton = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time,
            };
            CaseViewList.Add(_hideModelCancelButton);

            // Resets the counter so that any later call starts at 0. The list is not cleared, so a
            // second call appends another 16 steps.
            time = 0;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Sends the whole step list to the view model, which decides how to play it.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
