/*
 * Runs the home screen. On appearing it initializes the view model and, if there is more than one
 * item, starts a repeating three-second timer that moves the carousel forward and wraps back to
 * the first item. TimerIsRunning is shared by OnAppearing, the timer callback and OnDisappearing.
 * Clearing it stops the timer at its next tick, so the next appearance can start a new one. The
 * constructor builds a fixed list of show/hide guide steps, and a tap passes that list to the view
 * model's TapCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ebank.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;
using ebank.Models.Base;
using System;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class HomePage
    {
        #region ViewModel

        /// <summary>
        /// Evaluated on every read; it is null whenever BindingContext is not a HomeViewModel.
        /// </summary>
        HomeViewModel _vm => BindingContext as HomeViewModel;

        #endregion

        public HomePage()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            TimerIsRunning = false;
            // FillCaseView references carousel and xLastActivity, so it must run after
            // InitializeComponent creates them.
            FillCaseView();
        }

        double time = 0;
        public bool TimerIsRunning { get; set; }
        List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();

        protected override async void OnAppearing()
		{
            base.OnAppearing();

            if (_vm != null)
			{
                await _vm.Init();

                await Task.WhenAll();

                // Keeps a return to the page from starting a second timer while the first is still
                // active.
                if (!TimerIsRunning)
                {
                    TimerIsRunning = true;

                    int vlnIndex = 0;
                    // The item count is captured once, so the timer ignores later changes to
                    // Items. With 3 items, the carousel scrolls to 1, 2, 0, 1, and so on.
                    int count = _vm.Items.Count;

                    if (count > 1)
                    {
                        Device.StartTimer(TimeSpan.FromMilliseconds(3000), () =>
                         {
                             if (count > 1)
                             {
                                 vlnIndex++;
                                 if (vlnIndex > count - 1)
                                 {
                                     vlnIndex = 0;
                                 }
                                 carousel.ScrollTo(vlnIndex, position: ScrollToPosition.MakeVisible);
                             }

                             // Device.StartTimer repeats only while the callback returns true, so
                             // OnDisappearing ends the cycle at the next tick.
                             return TimerIsRunning; // True = Repeat again, False = Stop the timer
                         });
                    }
                }
            }
        }

		protected override void OnDisappearing()
		{
            TimerIsRunning = false;
            base.OnDisappearing();
		}

        protected override bool OnBackButtonPressed()
		{
            Device.BeginInvokeOnMainThread(async () =>
            {
				bool answer = await DisplayAlert("Atención", "Esta Seguro que desea salir del App?", "Si", "No");

				if (answer)
                    _vm.LogOutCommand.Execute(null);
            });

            // Returning true cancels the default back navigation, leaving the alert to decide
            // whether to log out.
            return true;
		}

        /// <summary>
        /// Builds four steps with times 0 (show carousel), 5 (hide), 5.1 (show xLastActivity) and
        /// 10.1 (hide). Time is reset to 0 at the end, so a later call starts again from zero.
        /// </summary>
        public void FillCaseView()
        {
            //Home
            ShowCaseViewModel Card = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = carousel,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Haga clic aquí. \n Para ver más detalles de noticias. ",
                time = time,
            };
            CaseViewList.Add(Card);


            //Home
            time = time + 5;
            ShowCaseViewModel EmpyCard = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(EmpyCard);


            //Home
            time = time + .1;
            ShowCaseViewModel Card2 = new ShowCaseViewModel()
            {
                Action = "SHOW",
                ViewName = xLastActivity,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Si existe alguna actividad reciente puede hacer scroll sobre esta sección. \n  ⇓",
                time = time,
            };
            CaseViewList.Add(Card2);



            //Home
            time = time + 5;
            ShowCaseViewModel EmpyCard2 = new ShowCaseViewModel()
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(EmpyCard2);
            time = 0;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Sends the whole step list as the command parameter.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
