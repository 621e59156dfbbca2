using System;
using System.Collections.Generic;
using ebank.Behaviors;
using ebank.Converters;
using ebank.Models;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyHomePage : GradientContentPage
    {
        /// <summary>
        /// Ordered show/hide steps built by FillCaseView and passed to the view model's TapCommand
        /// on every tap.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        /// <summary>
        /// Running time offset stamped on each step as it is built.
        /// </summary>
        private double time;

        public SurveyHomePage()
        {
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            this.FillCaseView();
        }

        /// <summary>
        /// Null when BindingContext is unset or not a SurveyHomeViewModel, so callers check it
        /// first.
        /// </summary>
        private SurveyHomeViewModel _vm => BindingContext as SurveyHomeViewModel;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the page appears, not only the first time.
            if (_vm != null) { await _vm.Init(); }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                // Returning true marks the back press as handled, so the default back behaviour is
                // skipped and HomeCommand runs instead.
                _vm.HomeCommand.Execute(null);
                return true;
            }
            return base.OnBackButtonPressed();
        }

        public void FillCaseView()
        {
            ShowCaseViewModel showCaseViewModel = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = this.xSurveyList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Listado de encuestas para ingresar. \n Haga clic aquí sobre alguna de ellas. \n ⇓",
                time = this.time,
            };
            this.CaseViewList.Add(showCaseViewModel);
            // Example: starting from 0, the SHOW step gets time 0 and the HIDE step gets 5.
            this.time += 5;

            ShowCaseViewModel showCaseViewModel2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = this.time
            };
            CaseViewList.Add(showCaseViewModel2);
            // Resets the offset, but the list is not cleared, so another call appends a second
            // pair starting again at 0.
            this.time = 0;
        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
