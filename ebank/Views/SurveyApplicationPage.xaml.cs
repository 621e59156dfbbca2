/*
 * Code-behind for a survey page that sets up a timed on-screen walkthrough. When the page is
 * built, it makes a list of show and hide steps that point at three named views. A tap hands that
 * list to the view model's TapCommand. When the page appears it initializes the bound view model,
 * and the back button is sent to HomeCommand whenever a view model is bound.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyApplicationPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Running offset used while FillCaseView builds the steps: each SHOW gets a HIDE 5 later
        /// and the next SHOW follows 0.1 after that, so steps fall at 0, 5, 5.1, 10.1, 10.2 and
        /// 15.2.
        /// </summary>
        private double time;

        public SurveyApplicationPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // Must come after InitializeComponent, because the steps refer to the views that the
            // XAML creates.
            FillCaseView();
        }

        /// <summary>
        /// Null when BindingContext is missing or of another type, which is why the handlers check
        /// it.
        /// </summary>
        private SurveyApplicationViewModel _vm => BindingContext as SurveyApplicationViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
            {
                // Runs every time the page appears, not only the first time.
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                // Returning true consumes the back press so navigation is left to HomeCommand.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public void FillCaseView()
        {
            var variable1 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xTemplateSelector,

                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,

                ViewTex = "⇑ \n Selecciona aquí. \n Para ingresar o marcar su respuesta. ",
                time = time
            };

            CaseViewList.Add(variable1);

            time = time + 5;

            var variable2 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(variable2);

            time = time + 0.1;

            var variable3 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xNextButton,

                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,

                ViewTex = "Si desea pasar de pregunta dale Siguiente Pregunta y si es la última dale Finalizar Encuesta \n ⇓",
                time = time
            };

            CaseViewList.Add(variable3);

            time = time + 5;

            var variable4 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(variable4);

            time = time + 0.1;

            var variable5 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xExitButton,

                TextHorizontalPosition = HorizontalPosition.Left,
                TextVerticalPosition = VerticalPosition.Top,

                ViewTex = "Si desea abandonar la encuesta.\n Haga clic aquí. \n ⇓",
                time = time
            };

            CaseViewList.Add(variable5);

            time = time + 5;

            var variable6 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(variable6);

            // Put back to 0 once the last HIDE step is added.
            time = 0;

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the list built in the constructor.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
