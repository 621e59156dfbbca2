/*
 * Code-behind for a voting list page: the constructor builds a two-step hint sequence, appearing
 * runs the view model's async setup, the back button is routed to the view model's home command,
 * and a tap hands the hint sequence to the view model's tap command.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VotingHomePage
    {
        /// <summary>
        /// Running offset stamped onto each hint step as it is created.
        /// </summary>
        private double time;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        public VotingHomePage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            FillCaseView();
        }

        /// <summary>
        /// Null when the binding context is not a VotingHomeViewModel; appearing and back handling
        /// check for that.
        /// </summary>
        private ViewModels.VotingHomeViewModel _vm => BindingContext as ViewModels.VotingHomeViewModel;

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
                // Returning true consumes the back press, so the default navigation does not also
                // run.
                return true;
            }

            return base.OnBackButtonPressed();
        }


        #region ShowCase
        public void FillCaseView()
        {
            var viewcase = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xListVoting,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Listado de votaciones activas para ingresar. \n Haga clic aquí sobre alguna de ellas. \n ⇓",
                time = time
            };
            CaseViewList.Add(viewcase);
            // Spaces the steps apart: the SHOW step is stamped 0, the HIDE step 5.
            time += 5;

            var viewcase1 = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(viewcase1);

            // Resets the offset so a later call to FillCaseView stamps its steps from zero again.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            _vm.TapCommand.Execute((object)CaseViewList);
        }
        #endregion
    }
}
