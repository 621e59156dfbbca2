/*
 * Builds a two-step showcase for the customer-service tickets home page, which shows the main menu
 * with a caption and then hides it, and passes that sequence to the view model when the page is
 * tapped. Each time the page appears it initializes the view model, and the back button is sent to
 * the view model's home command.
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
    public partial class TicketsHomePage
    {
        /// <summary>
        /// This is null whenever BindingContext is not a TicketsHomeViewModel, so callers check it
        /// first.
        /// </summary>
        private TicketsHomeViewModel _vm => BindingContext as TicketsHomeViewModel;

        /// <summary>
        /// Running start offset for the showcase steps.
        /// </summary>
        private double time;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public TicketsHomePage()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            FillCaseView();
        }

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
                // Returning true consumes the back press so the page is not popped.
                return true;
            }
            return base.OnBackButtonPressed();
        }

        public void FillCaseView()
        {
            ShowCaseViewModel show = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xMenu,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Menú principal del módulo de Servicio al Cliente, puede seleccionar cualquier opción. \n ⇓ ",
                time = time
            };
            CaseViewList.Add(show);

            // Example: the show step gets 0 and the hide step gets 5.
            time += 5;

            ShowCaseViewModel hide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide);
            // Resetting lets a repeated call start its steps at 0 again.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
