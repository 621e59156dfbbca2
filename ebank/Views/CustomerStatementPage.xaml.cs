/*
 * Code-behind for a statement page that initializes its bound view model whenever the page appears
 * and sends the hardware back button to the view model's home command. It also builds a timed
 * sequence of show/hide hints for the month picker, year picker and zoom area, and hands that
 * sequence to the view model's tap command when the tap gesture fires.
 */
using ebank.Models;
using ebank.Services;
using Plugin.Media;
using SQLite;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.CustomControls;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerStatementPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Running offset, in seconds, assigned to each hint step as it is created.
        /// </summary>
        private double time=0;

        /// <summary>
        /// Filled once by the constructor; any further call to FillCaseView appends five more
        /// steps.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList=new List<ShowCaseViewModel>();
        public CustomerStatementPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        /// <summary>
        /// Null when the BindingContext is not a CustomerStatementViewModel.
        /// </summary>
        CustomerStatementViewModel _vm => BindingContext as CustomerStatementViewModel;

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
                // Returning true consumes the press, so the platform does not pop the page itself.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        public void FillCaseView()
        {
            ShowCaseViewModel SCV = new ShowCaseViewModel() { Action = "SHOW", ViewName = xMonthPicker, TextHorizontalPosition = HorizontalPosition.Center, TextVerticalPosition = VerticalPosition.Bottom, ViewTex = $"\u21d1 \n Haga clic aquí. \n Para seleccionar el mes. ", time = time };
            CaseViewList.Add(SCV);
            // Resulting offsets: month SHOW 0, HIDE 5, year SHOW 5.1, HIDE 10.1, zoom SHOW 10.2;
            // the zoom hint gets no HIDE step.
            time += 5;
            SCV = new ShowCaseViewModel() { Action = "HIDE", time = time };
            CaseViewList.Add(SCV);
            time += 0.1;
            SCV = new ShowCaseViewModel() { Action = "SHOW", ViewName = xYearPicker,TextHorizontalPosition=HorizontalPosition.Center,TextVerticalPosition=VerticalPosition.Bottom, ViewTex = $"\u21d1 \n Haga clic aquí. \n Para seleccionar el año. ", time = time };
            CaseViewList.Add(SCV);
            time += 5;
            SCV = new ShowCaseViewModel() { Action = "HIDE", time = time };
            CaseViewList.Add(SCV);
            time += 0.1;
            SCV = new ShowCaseViewModel() { Action = "SHOW", ViewName = xZoom,TextHorizontalPosition=HorizontalPosition.Center,TextVerticalPosition=VerticalPosition.Top, ViewTex = $"Con los dedos pulgar e índice puede hacer zoom. \n \u21D3", time = time};
            CaseViewList.Add(SCV);
            // Resets the offset so a later refill starts again from zero.
            time = 0;
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The whole step list is passed as the command parameter.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
