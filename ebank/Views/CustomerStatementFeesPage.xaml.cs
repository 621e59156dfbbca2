/*
 * Code-behind for a statement fees page on a gradient background: it turns on the iOS safe area
 * and builds a timed list of walkthrough steps in its constructor. Each step either shows hint
 * text beside a named view or hides it, and carries a time offset. When the page appears, the
 * bound view model is initialized; a tap hands the step list to its TapCommand, and back is routed
 * to its HomeCommand.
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
    public partial class CustomerStatementFeesPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Filled once from the constructor and passed whole to TapCommand.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        /// <summary>
        /// Running offset stamped onto each step as FillCaseView adds it.
        /// </summary>
        double time;

        public CustomerStatementFeesPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);


            FillCaseView();
        }

        /// <summary>
        /// Null until a CustomerStatementFeesViewModel is bound, so the lifecycle overrides check
        /// it first.
        /// </summary>
        CustomerStatementFeesViewModel _vm => BindingContext as CustomerStatementFeesViewModel;

        protected override async void OnAppearing()
        {

            base.OnAppearing();

            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                // Returning true stops the platform's default back navigation.
                return true;
            }
            return base.OnBackButtonPressed();
        }


        public void FillCaseView()
        {
            // Traced offsets: s1 gets 0, h1 gets 5, h2 gets 5.1 and h3 gets 5.2.
            ShowCaseViewModel s1 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xStatus,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para seleccionar el estado de cuota a consultar. ",
                time = time
            };
            CaseViewList.Add(s1);
            time += 5;

            ShowCaseViewModel h1 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(h1);
            time += 0.1;

            ShowCaseViewModel h2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(h2);
            time += 0.1;

            ShowCaseViewModel h3 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xZoom,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Con los dedos pulgar e índice puede hacer zoom. \n ⇓",
                time = time
            };
            CaseViewList.Add(h3);

            // After this reset h4 is stamped 0, and the field ends at 0.1.
            time = 0;

            ShowCaseViewModel h4 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(h4);
            time += 0.1;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The list is passed by reference, so the command sees the same step objects.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
