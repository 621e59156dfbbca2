/*
 * Code-behind for a notification page that builds a timed walkthrough of two controls and hands it
 * to the view model when the user taps. The constructor fills the step list once. OnAppearing
 * initializes the view model, the back button routes to its home command, and a tap passes the
 * step list to its tap command.
 */
using System;
using System.Collections.Generic;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPage
    {
        #region Atributtes Section
        /// <summary>
        /// Running offset in seconds stamped on each step. FillCaseView advances it and sets it
        /// back to 0 at the end.
        /// </summary>
        double time;
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        #endregion

        #region View Model Section

        /// <summary>
        /// Null when the binding context is not a NotificationViewModel, which is why the overrides
        /// check it.
        /// </summary>
        ViewModels.NotificationViewModel _vm => BindingContext as ViewModels.NotificationViewModel;
        #endregion

        #region  Constructor Section

        public NotificationPage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            // Must follow InitializeComponent so that xNotificationList and xSwitch exist. The
            // list is never cleared, so another call would append four more steps.
            FillCaseView();
        }

        #endregion

        #region Override Methods

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
            {
                // Runs on every appearance of the page, not only the first.
                await _vm.Init();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                // Returning true consumes the back press, leaving navigation to the home command.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        #endregion

        #region Public Methodsc

        public void FillCaseView()
        {
            ShowCaseViewModel showCaseViewModel1 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xNotificationList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Lista de sus notificaciones para ver más detalles. \n Haga clic aquí sobre alguna de ellas. \n ⇓",
                time = time,

            };

            CaseViewList.Add(showCaseViewModel1);

            // Resulting schedule: show the list at 0, hide at 5, show the switch at 5.1, hide at
            // 10.1.
            time = time + 5;

            ShowCaseViewModel showCaseViewModel2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(showCaseViewModel2);

            time = time + 0.1;

            ShowCaseViewModel showCaseViewModel3 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xSwitch,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Filtro para listar todas las notificaciones o solo las nuevas. \n Haga clic aquí . \n ⇓",
                time = time,
            };

            CaseViewList.Add(showCaseViewModel3);

            time = time + 5;


            ShowCaseViewModel showCaseViewModel4 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(showCaseViewModel4);
            // Resets the offset so a later call would again start at 0.
            time = 0;

        }

        #endregion

        #region Events Section

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passes the whole step list as the command parameter.
            _vm.TapCommand.Execute(CaseViewList);
        }

        #endregion

    }
}
