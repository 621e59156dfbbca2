/*
 * Code-behind for a gradient page that builds two "HIDE" entries at construction and runs the
 * bound view model's Init each time the page appears. When the tap gesture fires, it passes those
 * entries to the view model's TapCommand.
 */
using ebank.Helpers;
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManagementFeePage : Renderers.GradientContentPage
    {
        private readonly List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        /// <summary>
        /// Running offset for the entries: the first gets 0 and the second 0.1. It is reset to 0
        /// afterward, so calling FillCaseView again would append another 0 and 0.1 pair.
        /// </summary>
        double time = 0;
        public ManagementFeePage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            FillCaseView();
        }

        /// <summary>
        /// Null when the BindingContext is not a ManagementFeeViewModel, so OnAppearing then skips
        /// Init.
        /// </summary>
        ManagementFeeViewModel _vm => BindingContext as ManagementFeeViewModel;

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
            var line = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(line);

            time += 0.1;

            var line2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(line2);
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
