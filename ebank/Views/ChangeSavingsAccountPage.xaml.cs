/*
 * Code-behind for a page where the user changes the installment of a savings account. The
 * constructor builds the XAML controls, turns on the iOS safe area, makes the current-amount field
 * drop focus as soon as it gets it, and then builds a timed list of show and hide steps that point
 * at controls on the page. When the page appears, it awaits Init on the view model taken from
 * BindingContext, but only if the context is of the expected type. A tap passes the finished step
 * list to the view model's TapCommand. The time field serves only as a running clock while that
 * list is built.
 */
using ebank.Behaviors;
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace ebank.Views
{
    /// <summary>
    /// Page for changing the installment of a savings account.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeSavingsAccountPage
    {
        #region Properties.

        /// <summary>
        /// Propertie for show CaseView. 
        /// </summary>
        private double time;

        #endregion

        #region Views Props.

        /// <summary>
        /// Steps of the guided tour of the page. 
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        #endregion

        #region Constructors.

        /// <summary>
        /// Constructor Page class.
        /// </summary>
        public ChangeSavingsAccountPage()
        {
            // This must run first, because it creates the named controls (txtOldAmount,
            // xSavingSelectionButton and the others) that the lines below and FillCaseView refer
            // to.
            InitializeComponent();

            // Represent a instance for iphone x and up.
            On<iOS>().SetUseSafeArea(true);

            // Keeps the current amount field from taking focus.
            txtOldAmount.Focused += (sender, e) => txtOldAmount.Unfocus();

            // Llenando lista de objeto de page.
            FillCaseView();
        }

        #endregion

        #region Methods.

        /// <summary>
        /// This is re-read from BindingContext on every access. The as-cast gives null when no
        /// context is set or when it is another type.
        /// </summary>
        ChangeSavingsAccountsViewModel _vm => BindingContext as ChangeSavingsAccountsViewModel;

        // Logic for when the page is initially displayed.
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // When the cast yields null, the page still appears, just without Init being called.
            if (_vm != null)
            {
                // Because Init is awaited, anything after it in this method would wait for Init to
                // finish, while the page itself is already shown.
                await _vm.Init();
            }
        }

        /// <summary>
        /// Method for case view. 
        /// </summary>
        public void FillCaseView()
        {
            // Add CaseView.
            ShowCaseViewModel show = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xSavingSelectionButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para seleccionar cuenta para cambio de cuota. ",
                time = time
            };
            // The first step starts at time 0, the field's default value. Each step pairs a SHOW
            // aimed at one control with a HIDE that comes later.
            CaseViewList.Add(show);
            // The control stays highlighted for 5 units, so this HIDE is stamped at 5.
            time = time + 5;

            ShowCaseViewModel hide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            // The 0.1 added after each HIDE puts the next SHOW strictly after it. This gives the
            // sequence 0, 5, 5.1, 10.1, 10.2, and so on, with no two steps at the same time.
            CaseViewList.Add(hide);

            // Temp time for case view change. 
            time = time + 0.1;

            // Add CaseView.
            ShowCaseViewModel show_2 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = txtOldAmount,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Monto actual de la cuota de la cuenta de ahorros.",
                time = time
            };
            // The second SHOW, at 5.1, targets the read-only current amount field whose focus the
            // constructor suppresses.
            CaseViewList.Add(show_2);
            time = time + 5;

            ShowCaseViewModel hide_2 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide_2);

            // Temp time for case view change. 
            time = time + 0.1;

            // The third pair runs from 10.2 to 15.2.
            ShowCaseViewModel show_3 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xDescriptionEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingresa aquí alguna descripción para la creación de su cuenta de ahorros.",
                time = time
            };
            CaseViewList.Add(show_3);
            time = time + 5;

            ShowCaseViewModel hide_3 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide_3);

            // Temp time for case view change. 
            time = time + 0.1;

            // Add CaseView.
            ShowCaseViewModel show_4 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xPeriodicityEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingresa aquí la nueva cuota para su cuenta de ahorro.",
                time = time
            };
            // The fourth pair runs from 15.3 to 20.3.
            CaseViewList.Add(show_4);
            time = time + 5;

            ShowCaseViewModel hide_4 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide_4);

            // Temp time for case view change. 
            time = time + 0.1;

            // Add CaseView.
            ShowCaseViewModel show_12 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xCancelButton,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cancelar el proceso.\n Haga clic aquí. \n ⇓",
                time = time
            };
            // The label sits above the cancel button, aligned right, with its arrow pointing down
            // at the button. The pair runs from 20.4 to 25.4.
            CaseViewList.Add(show_12);
            time = time + 5;

            ShowCaseViewModel hide_12 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide_12);

            // Temp time for case view change. 
            time = time + 0.1;

            // Add CaseView.
            ShowCaseViewModel show_1 = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xConfirmButton,
                TextHorizontalPosition = HorizontalPosition.Left,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cambiar cuota de la cuenta.\n Haga clic aquí. \n ⇓",
                time = time
            };
            // The last pair targets the confirm button, with its label above and aligned left. It
            // runs from 25.5 to 30.5.
            CaseViewList.Add(show_1);
            time = time + 5;

            ShowCaseViewModel hide_1 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            // After this entry the list holds 12 steps in six SHOW/HIDE pairs. Time is then set
            // back to 0, so a later call would stamp its steps from 0 again and add them to the
            // same list.
            CaseViewList.Add(hide_1);

            // Reset time for restart the casve view anim.
            time = 0.0;
        }
        #endregion

        #region Click Events.

        /// <summary>
        /// Starts the guided tour of the page.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each SHOW step carries the control instance itself in ViewName, not the control's
            // name, so the command receives the live views of this page.
            _vm.TapCommand.Execute(CaseViewList);
        }
        #endregion
    }
}
