/*
 * Code-behind for a transactions list page that builds a two-step showcase script when constructed
 * and initializes its bound view model each time the page appears. A tap hands the script to the
 * view model's tap command.
 */
using ebank.Behaviors;
using ebank.Converters;
using ebank.Helpers;
using ebank.Models;
using ebank.Models.Base;
using ebank.Services;
using ebank.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ECommerceTransactionsPage
    {
        /// <summary>
        /// Running offset stamped on each showcase step, starting at 0, so the steps get 0 and 5.
        /// </summary>
        double time;
        private List<Models.Base.ShowCaseViewModel> CaseViewList = new List<Models.Base.ShowCaseViewModel>();
        public ECommerceTransactionsPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        /// <summary>
        /// Read on every access, so it follows the current BindingContext and is null when that is
        /// another type.
        /// </summary>
        private ECommerceTransactionsViewModel _vm => BindingContext as ECommerceTransactionsViewModel;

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
            var sc = new Models.Base.ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = this.xListB2B,
                TextHorizontalPosition = Models.Base.HorizontalPosition.Center,
                TextVerticalPosition = Models.Base.VerticalPosition.Top,
                ViewTex = "Listado de transacciones de SPS, puede seleccionar cualquier opción. \n ⇓ ",
                time = time
            };
            CaseViewList.Add(sc);
            // The HIDE step is stamped five units after the SHOW step.
            time += 5;
            var sc2 = new Models.Base.ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(sc2);
            // Resetting makes a later call start again from 0, though each call appends two more
            // steps.
            time = 0;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The command receives both steps in the order they were added.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
