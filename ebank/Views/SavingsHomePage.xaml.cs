/*
 * Code-behind for the savings home page: the constructor builds a two-step showcase list, where
 * the menu hint is shown and later hidden. On appearing it awaits the view model's Init, a back
 * press runs HomeCommand, and a tap passes the showcase list to TapCommand. The view model is read
 * from BindingContext.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SavingsHomePage : Renderers.GradientContentPage
    {
        /// <summary>
        /// Running offset given to each showcase step as it is built.
        /// </summary>
        double time = 0;
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public SavingsHomePage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            FillCaseView();
        }
        SavingsHomeViewModel _vm => BindingContext as SavingsHomeViewModel;
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Init runs only when the BindingContext is a SavingsHomeViewModel.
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
                // Returning true consumes the back press, so the page does not pop itself.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        public void FillCaseView()
        {

            ShowCaseViewModel SHOW = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = xMenu,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Menú principal del módulo de ahorro, puede seleccionar cualquier opción. \n ⇓ ",
                time = time

            };
            CaseViewList.Add(SHOW);
            // Example: SHOW gets time 0 and HIDE gets time 5.
            time = time + 5;
            ShowCaseViewModel HIDE = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(HIDE);
            // Reset so a later call starts again from zero.
            time = 0;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
