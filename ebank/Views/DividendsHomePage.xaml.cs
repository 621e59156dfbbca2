/*
 * Builds the landing page of the dividends module, which shows a guided tip over the menu and
 * hands navigation to its view model. The constructor fills a two-step showcase list that a tap
 * passes to the view model's TapCommand. Appearing triggers the view model's Init, and back
 * presses run its HomeCommand.
 */
using System.Collections.Generic;
using ebank.ViewModels;
using ebank.Models.Base;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DividendsHomePage : GradientContentPage
    {
        /// <summary>
        /// Ordered showcase steps built by FillCaseView and passed whole to TapCommand on every
        /// tap.
        /// </summary>
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        private double time = 0;

        public DividendsHomePage()
        {
            InitializeComponent();
#pragma warning disable XF0001 // Feature only available on iOS 11.0 and higher
            On<iOS>().SetUseSafeArea(true);
            // Must follow InitializeComponent, because FillCaseView reads xMenu.
            FillCaseView();
#pragma warning restore XF0001 // Feature only available on iOS 11.0 and higher
        }

        /// <summary>
        /// Null when the BindingContext is any other type, so the guarded handlers fall back.
        /// </summary>
        private DividensHomeViewModel _vm => BindingContext as DividensHomeViewModel;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_vm != null)
                await _vm.Init();
             
        }

        protected override bool OnBackButtonPressed()
        {
            if (_vm != null)
            {
                _vm.HomeCommand.Execute(null);
                // True consumes the back press, so default navigation does not also run.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        public void FillCaseView()
        {
            ShowCaseViewModel tmp = new ShowCaseViewModel();
            tmp.Action = "SHOW";
            tmp.ViewName = xMenu;
            tmp.TextHorizontalPosition = HorizontalPosition.Center;
            tmp.TextVerticalPosition = VerticalPosition.Top;
            tmp.ViewTex = "Menú principal del módulo de excedentes, puede seleccionar cualquier opción. \n ⇓ ";
            tmp.time = time;
            CaseViewList.Add(tmp);
            time += 5;

            ShowCaseViewModel tmp2 = new ShowCaseViewModel();
            tmp2.Action = "HIDE";
            tmp2.time = time;
            CaseViewList.Add(tmp2);
            // Trace: SHOW gets time 0, HIDE gets 5, then time returns to 0; each call appends two
            // more steps.
            time = 0;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
