/*
 * Builds a timed guided tour over the withdrawal form's controls and hands it to the view model
 * when the user taps. The constructor loads the XAML and then fills CaseViewList with alternating
 * SHOW and HIDE steps; each step carries an offset taken from the shared time counter. OnAppearing
 * initializes the bound view model. A tap passes the whole list to the view model's TapCommand,
 * which plays the tour.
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
    public partial class WithdrawalSavingsAccountPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Running offset that FillCaseView advances as it adds steps; it is reset to zero once the
        /// list is built.
        /// </summary>
        double time = 0;
        /// <summary>
        /// Ordered tour steps. Entries alternate SHOW then HIDE, and their time values only
        /// increase, so the list order matches the timeline.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public WithdrawalSavingsAccountPage()
        {
            // Named elements such as xSavingSelectionButton are assigned here, so this must run
            // before FillCaseView reads them; otherwise every step's ViewName would be null.
            InitializeComponent();
            // Keeps the page content inside the iOS safe-area insets.
            On<iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        /// <summary>
        /// Re-read from BindingContext on each access; null when no context is set or it is another
        /// type.
        /// </summary>
        WithdrawalSavingsAccountsViewModel _vm => BindingContext as WithdrawalSavingsAccountsViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Init is skipped when the binding context is missing or of another type.
            if (_vm != null)
            {
                await _vm.Init();
            }
        }


        /// <summary>
        /// Adds eight SHOW/HIDE pairs, one per control, in on-screen order. Worked offsets: Show 0,
        /// Hide 5, Show2 5.1, Hide2 10.1, Show3 10.2, and so on up to Show8 about 35.7 and Hide8
        /// about 40.7, giving 16 entries. Because repeated +0.1 on a double is not exact, later
        /// offsets are approximate.
        /// </summary>
        public void FillCaseView()
        {
            ShowCaseViewModel Show = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xSavingSelectionButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para seleccionar cuenta para retiro de ahorro. ",
                time = time
            };
            // The first step starts at offset 0 because time is still zero here.
            CaseViewList.Add(Show);

            // Each hint stays up for 5 units before its HIDE step fires.
            time = time + 5;

            // A HIDE step names no view or text and only clears the current hint.
            ShowCaseViewModel Hide = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide);

            // The 0.1 gap puts each SHOW strictly after the previous HIDE, so both steps never
            // share the same offset.
            time = time + .1;

            ShowCaseViewModel Show2 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xPaymentModePicker,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Seleccione aquí la forma de pago para retiro.",
                time = time
            };
            CaseViewList.Add(Show2);

            time = time + 5;

            ShowCaseViewModel Hide2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide2);

            time = time + .1;

            ShowCaseViewModel Show3 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = txtOldAmount,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Saldo capital de la cuenta seleccionada.",
                time = time
            };
            CaseViewList.Add(Show3);

            time = time + 5;

            ShowCaseViewModel Hide3 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide3);

            time = time + .1;

            ShowCaseViewModel Show4 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = txtOldAmount2,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Monto congelado de la cuenta seleccionada.",
                time = time
            };
            CaseViewList.Add(Show4);

            time = time + 5;

            ShowCaseViewModel Hide4 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide4);

            time = time + .1;

            // The lower fields use VerticalPosition.Top and text ending in a down arrow, so the
            // hint sits above its control. The earlier steps place it below with an up arrow.
            ShowCaseViewModel Show5 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xObservationsEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Observaciones para proceso de retiro a realizar.\n ⇓",
                time = time
            };
            CaseViewList.Add(Show5);

            time = time + 5;

            ShowCaseViewModel Hide5 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide5);

            time = time + .1;

            ShowCaseViewModel Show6 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xMoneyFormatEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Ingresa aquí el monto que deseas retirar de la cuenta.\n ⇓",
                time = time
            };
            CaseViewList.Add(Show6);

            time = time + 5;

            ShowCaseViewModel Hide6 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide6);

            time = time + .1;

            // The cancel and confirm hints are pushed right and left respectively, probably to
            // keep them clear of the neighbouring button.
            ShowCaseViewModel Show7 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xCancelButton,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cancelar el proceso.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(Show7);

            time = time + 5;

            ShowCaseViewModel Hide7 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide7);

            time = time + .1;

            ShowCaseViewModel Show8 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xConfirmButton,
                TextHorizontalPosition = HorizontalPosition.Left,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cambiar cuota de la cuenta.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(Show8);

            time = time + 5;

            ShowCaseViewModel Hide8 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(Hide8);



            // Restores the counter so that another call would again start its steps at zero,
            // although it would keep appending to the same list.
            time = 0;
        }





        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Depends on BindingContext being a WithdrawalSavingsAccountsViewModel, because _vm is
            // dereferenced without a check. The list itself is passed, not a copy.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
