/*
 * Sets up a savings-account page whose guided tour is a timed list of show and hide steps, built
 * once in the constructor. When the page appears, the bound view model is initialised. A tap hands
 * the prepared step list to the view model's tap command as its parameter.
 */
using ebank.Models.Base;
using System;
using System.Collections.Generic;
using ebank.Views.CustomControls;
using ebank.Views.Renderers;
using ebank.ViewModels;
using ebank.Models.Enum;
using ebank.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;


namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavingsAccountsPage : GradientContentPage
    {
        /// <summary>
        /// Running offset in seconds that stamps each step. FillCaseView advances it and resets it
        /// to zero at the end.
        /// </summary>
        double Time = 0;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public SavingsAccountsPage ()
		{
			InitializeComponent();
            // Applies on iOS only and keeps page content inside the safe area.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            // Runs after InitializeComponent so that xSavingsList and xSwitchButton already exist
            // when they are referenced.
            FillCaseView();
        }

        SavingsAccountsViewModel _vm => BindingContext as SavingsAccountsViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Init runs only when BindingContext is a SavingsAccountsViewModel; otherwise the page
            // appears without it.
            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        /// <summary>
        /// Builds this timeline: show the list at 0, hide at 5, show the switch at 5.1, hide at
        /// 10.1. Each call appends four more steps that start again from zero.
        /// </summary>
        public void FillCaseView()
        {
            ShowCaseViewModel vm = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSavingsList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Para ver más detalles selecciona alguna de ellas. \n ⇓",
                time = Time,
            };
            CaseViewList.Add(vm);

            Time += 5;

            ShowCaseViewModel vm_a = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = Time
            };

            CaseViewList.Add(vm_a);

            // The 0.1 gap puts the next SHOW just after the HIDE rather than at the same instant.
            Time += 0.1;

            ShowCaseViewModel vm7 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSwitchButton,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Filtro para listar todas las cuentas o solo las cuentas con saldo. \n Haga clic aquí . \n ⇓",
                time = Time,
            };

            CaseViewList.Add(vm7);

            Time += 5;

            ShowCaseViewModel vm_b = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = Time
            };

            CaseViewList.Add(vm_b);

            Time = 0;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
