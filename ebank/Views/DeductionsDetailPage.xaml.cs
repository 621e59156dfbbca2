/*
 * Builds a timed guided tour over four views of the deduction detail layout and hands it to the
 * bound view model when the user taps. The constructor fills the tour once, after
 * `InitializeComponent` has created the named views the steps point at. `OnAppearing` separately
 * starts the view model's initialization. A tap passes the whole step list to the view model's
 * `TapCommand`.
 */
using System;
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeductionsDetailPage :ebank.Views.Renderers.GradientContentPage
    {
        /// <summary>
        /// Re-reads `BindingContext` on every access, so it is null until a
        /// `DeductionDetailViewModel` has been bound.
        /// </summary>
        private DeductionDetailViewModel _vm
        {
            get { return BindingContext as DeductionDetailViewModel; }
        }

        /// <summary>
        /// Running offset used only while `FillCaseView` builds the steps; it is stamped onto each
        /// step as its `time`.
        /// </summary>
        double time = 0;
        /// <summary>
        /// Steps are kept in the order they are added, which matches their ascending `time` values.
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public DeductionsDetailPage()
        {

            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // `Init` runs only when the binding context is of the expected type; otherwise
            // appearing does nothing extra.
            if (_vm != null)
            {
                await _vm.Init();
            }

        }
        /// <summary>
        /// Alternates a SHOW step and a HIDE step for each view, giving offsets 0/5, 5.1/10.1,
        /// 10.2/15.2 and 15.3/20.3.
        /// </summary>
        public void FillCaseView()
        {

            var firstCase = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xDetailcustom,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Aquí puedes observar nombre y estado de deducción.",
                time = time,
            };

            CaseViewList.Add(firstCase);

            time += 5;

            var endCase = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(endCase);
            // The 0.1 gap puts the next SHOW strictly after the previous HIDE instead of at the
            // same offset.
            time += 0.1;

            var secondCase = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xDetailList,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Aquí puedes ver más detalles de la deducción.\n  ⇓ ",
                time = time,
            };

            CaseViewList.Add(secondCase);

            time += 5;

            var endCase02 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(endCase02);
            time += 0.1;

            var thirdCase = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xTotalAmount,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Monto total solicitado.\n  ⇓ ",
                time = time,
            };

            CaseViewList.Add(thirdCase);

            time += 5;

            var endCase03 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(endCase03);
            time += 0.1;

            var finalCase = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xCollectedAmount,
                TextHorizontalPosition = HorizontalPosition.Right,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Monto total solicitado.\n  ⇓ ",
                time = time,
            };

            CaseViewList.Add(finalCase);

            time += 5;

            var endCase04 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };

            CaseViewList.Add(endCase04);
            // Resetting the offset means a later call starts again at zero.
            time = 0;
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Requires the view model to be bound by the time of the tap, since `_vm` is
            // dereferenced without a check.
            _vm.TapCommand.Execute(CaseViewList);
        }

    }
}
