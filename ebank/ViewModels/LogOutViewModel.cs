/*
 * Logs the user out by showing an exit animation and preparing a command that finishes the logout.
 * That command clears the stored API token and customer ID, opens the news carousel and re-runs
 * the Init of the side-menu view model. It then closes all popups and hides the side menu. The
 * constructor empties Photo and raises PhotoSource so any bound picture clears.
 */
using ebank.DataBase;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class LogOutViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;

        public LogOutViewModel(INavService navService
            , IApiDataService apiDataService
            , IAnalyticsService analyticsService
            , Acr.UserDialogs.IUserDialogs dialogs
            , IPathService dbPathService
            , AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            this.Photo = null;
            OnPropertyChanged("PhotoSource");
            
        }

        public override async Task Init()
        {
            // The command is assigned before ShowLottie is awaited, so it is already set while the
            // animation plays. The token and customer ID are cleared first so that the navigation
            // and the menu Init that follow see a logged-out state.
            AnimationHasFinishedCommand = new Command(async () =>
            {
                Settings.ApiAuthToken = string.Empty;
                Settings.ApiCustomerID = 0;

                await this.NavigateTo<ebank.ViewModels.NewsCarouselViewModel>();
                // Cleared after navigating so the same logout steps cannot be run a second time
                // through this property.
                AnimationHasFinishedCommand = null;
                Xamarin.Forms.MasterDetailPage mdp = Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
                // Expects MainPage to be a MasterDetailPage whose Master is bound to a
                // MainMasterDetailViewModel; if either as-cast yields null, this line throws
                // inside the command.
                await (mdp.Master.BindingContext as MainMasterDetailViewModel).Init();
                await PopupNavigation.Instance.PopAllAsync(true);
                mdp.IsPresented = false;

            });
            await base.ShowLottie("exit.json", Lottie.Forms.RepeatMode.Restart);
        }
    }
}
