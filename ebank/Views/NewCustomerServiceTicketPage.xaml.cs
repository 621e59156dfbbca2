/*
 * Builds the page for creating a customer-service ticket, along with a timed walkthrough of its
 * controls. The constructor loads the XAML, keeps content inside the iOS safe area, and then calls
 * FillCaseView. FillCaseView fills CaseViewList with alternating SHOW and HIDE steps for the
 * ticket picker, description, detail, cancel and save controls, using the shared time field to
 * stamp each step. OnAppearing initializes the bound view model, and a tap passes the finished
 * step list to that view model's TapCommand.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewCustomerServiceTicketPage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Running offset that FillCaseView advances while stamping steps. It goes back to 0 once
        /// the list is built.
        /// </summary>
        private double time = 0;
        /// <summary>
        /// Ordered walkthrough steps. The list is never cleared, so each further call to
        /// FillCaseView appends another ten steps after the existing ones.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public NewCustomerServiceTicketPage()
        {
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            // This has to run after InitializeComponent, because the steps hold references to
            // named XAML controls such as xTicketPicker, and those are only assigned there.
            FillCaseView();
        }

        /// <summary>
        /// This is null when BindingContext is missing or is some other type.
        /// </summary>
        NewCustomerServiceTicketViewModel _vm => BindingContext as NewCustomerServiceTicketViewModel;

        /// <summary>
        /// This runs on every appearance, so Init can run more than once for the same page
        /// instance.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
            {
                await _vm.Init();
            }
        }

        public void FillCaseView()
        {
            // The first step starts at offset 0 and places text below the picker, with an upward
            // arrow pointing at it.
            ShowCaseViewModel managementCaseView = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xTicketPicker,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Seleccione el tipo de solicitud que desea",
                time = time
            };
            CaseViewList.Add(managementCaseView);

            // Each SHOW lasts 5 units and is followed by a HIDE, and the next SHOW comes 0.1
            // later. The stamps are 0, 5, 5.1, 10.1, 10.2, 15.2, 15.3, 20.3, 20.4 and 25.4.
            time = time + 5;
            // HIDE steps set only Action and time, with no target view or text.
            ShowCaseViewModel managementCaseView1 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(managementCaseView1);
            time = time + 0.1;

            ShowCaseViewModel managementCaseView2 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xDescriptionEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingresa la descripción del tiquete.",
                time = time
            };
            CaseViewList.Add(managementCaseView2);

            time = time + 5;
            ShowCaseViewModel managementCaseView3 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(managementCaseView3);
            time = time + 0.1;

            ShowCaseViewModel managementCaseView4 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xDetailEntry,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingresa detalles del tiquete. ",
                time = time
            };
            CaseViewList.Add(managementCaseView4);

            time = time + 5;
            ShowCaseViewModel managementCaseView5 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(managementCaseView5);
            time = time + 0.1;

            ShowCaseViewModel managementCaseView6 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xCancelButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si desea cancelar el proceso.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(managementCaseView6);

            time = time + 5;
            ShowCaseViewModel managementCaseView7 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(managementCaseView7);
            time = time + 0.1;

            ShowCaseViewModel managementCaseView8 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xSaveButton,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Si desea crear el tiquete.",
                time = time
            };
            CaseViewList.Add(managementCaseView8);

            time = time + 5;
            ShowCaseViewModel managementCaseView9 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(managementCaseView9);

            // The reset means a later rebuild stamps its steps from 0 again.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // This assumes BindingContext is a NewCustomerServiceTicketViewModel, since _vm is not
            // checked for null here. The command receives a reference to this same list, not a
            // copy.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
