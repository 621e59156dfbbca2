/*
 * Shows a news page whose Currency view keeps sliding left on a timer, and builds a timed list of
 * show/hide hints that a tap passes to the view model. The constructor fills that list, and
 * OnAppearing binds the view model, awaits its Init and then starts the timer. The view model
 * shares its Execute flag with the timer and receives the hint list through TapCommand.
 */
using ebank.Models.Base;
using ebank.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ebank.Controls;

namespace ebank.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsCarouselPage : Renderers.GradientContentPage
    {
        int _currentIndex = 0;
        /// <summary>
        /// Running offset used only while FillCaseView builds steps; it is put back to 0 at the
        /// end.
        /// </summary>
        double time = 0;
        /// <summary>
        /// Ordered show/hide steps, filled once per page instance by the constructor.
        /// </summary>
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public NewsCarouselPage()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
            Title = "Noticias";
            TimerIsRunning = false;
            // Must follow InitializeComponent, because the steps hold the named views carousel,
            // MenuContainer and btnLogin.
            FillCaseView();
        }

        protected override async void OnAppearing()
        {
            try
            {
                // _vm is null when BindingContext is not a NewsCarouselViewModel, so one is
                // resolved from the container only in that case.
                if (_vm == null)
                {
                    BindingContext = App.Container.Resolve<NewsCarouselViewModel>();
                }
                base.OnAppearing();
                if (_vm != null)
                {
                    await _vm.Init();
                    await Task.WhenAll();
                    // The flag is never reset, so each page instance starts at most one timer,
                    // even across repeated appearances.
                    if (!TimerIsRunning)
                    {
                        TimerIsRunning = true;
                        // Every 50 ms Currency moves 2.5 units left, or 50 units per second; the
                        // timer stops the first time _vm.Execute reads false.
                        Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                        {
                            Currency.TranslationX -= 2.5;
                            return _vm.Execute;
                        });

                        var count = _vm.Items.Count;


                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Steps get times 0 (show carousel), 5 (hide), 5.1 (show MenuContainer), 10.1 (hide), 10.2
        /// (show btnLogin) and 15.2 (hide), each hint lasting 5 with a 0.1 gap.
        /// </summary>
        public void FillCaseView()
        {
            ShowCaseViewModel show = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = carousel,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition=VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para ver detalles de noticias. ",
                time = time
            };
            CaseViewList.Add(show);
            time = time + 5;
            ShowCaseViewModel hide = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide);
            time = time + 0.1;
            ShowCaseViewModel show2 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = MenuContainer,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Para vincularce con alguna red social. \n Haga clic aquí sobre alguna de ellas. \n ⇓",
                time = time
            };
            CaseViewList.Add(show2);
            time = time + 5;
            ShowCaseViewModel hide2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide2);
            time = time + 0.1;
            ShowCaseViewModel show3 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = btnLogin,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Para ingresar a la pantalla de inicio de sesión.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(show3);
            time = time + 5;
            ShowCaseViewModel hide3 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(hide3);
            time = 0;
        }

        /// <summary>
        /// Recomputed on each read, so it follows any later change of BindingContext.
        /// </summary>
        private NewsCarouselViewModel _vm => BindingContext as NewsCarouselViewModel;

        public bool TimerIsRunning { get; set; }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Hands the whole step list to the view model's command each time the tap fires.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
