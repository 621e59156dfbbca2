/*
 * Shows the user's loans and, when tapped, passes a timed list of show and hide steps to the view
 * model's TapCommand. The constructor builds that list once, after the XAML loads. OnAppearing
 * runs the view model's Init each time the page appears, if a view model is bound.
 */
using System;
using System.Collections.Generic;
using ebank.Models;
using ebank.Models.Base;
using ebank.ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ebank.Helpers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ebank.Views;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanOperationsPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Running offset stamped on each step. FillCaseView advances it and then resets it.
        /// </summary>
        private double time = 0;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public LoanOperationsPage()
        {
            // Must run before FillCaseView, because the steps hold xLoansList and xLoansSwitch,
            // which are null until the XAML is loaded.
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        /// <summary>
        /// Null when the binding context is unset or is another type.
        /// </summary>
        private LoanOperationViewModel _vm => BindingContext as LoanOperationViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
                await _vm.Init();
        }

        public void FillCaseView()
        {
            ShowCaseViewModel viewModel1 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xLoansList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,           
                ViewTex = "Lista de sus créditos para ver más detalles. \n Haga clic aquí sobre alguno de ellos. \n ⇓",
                time = time

            };
            CaseViewList.Add(viewModel1);
            // Starting from 0, the four steps get times 0, 5, 5.1 and 10.1. This puts 0.1 between
            // hiding one hint and showing the next.
            time += 5;
            ShowCaseViewModel viewModel6 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(viewModel6);
            time += 0.1;

            ShowCaseViewModel viewModel2 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xLoansSwitch,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Filtro para listar los créditos activos  o liquidados. \n Haga clic aquí . \n ⇓",
                time = time

            };
            CaseViewList.Add(viewModel2);
            time += 5;
            ShowCaseViewModel viewModel7 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(viewModel7);
            // Later calls start again from 0, but CaseViewList keeps its earlier entries.
            time = 0;

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the whole step list as the command parameter.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
