/*
 * Runs at startup: fetches the application parameters and stores them in the shared AppData, then
 * initialises the main page's master-detail view model. After that it routes to company search or
 * to the news carousel. An exception or an unsuccessful response stops the flow after a message,
 * leaving the user on this page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ebank.DataBase;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Response;
using ebank.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class LoadingParametersViewModel : BaseViewModel
    {
        readonly IApiDataService _ApiDataService;

        public LoadingParametersViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, Acr.UserDialogs.IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
        }

        public override async Task Init()
        {
            // Prevents overlapping loads when the page appears again before the request finishes.
            if (IsBusy) return;
            IsBusy = true;
            AppInfoResponse response = null;
            try
            {
                response = await _ApiDataService.GetAppParametersAsync();
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "LoadingParametersViewModel.Init()" } });
            }
            finally
            {
                // IsBusy is cleared before the outcome is handled, so a later appearance can retry
                // even when the flow stops below.
                IsBusy = false;
            }

            // An exception leaves response null, so both kinds of failure share this message path.
            if (response == null || !response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag);
                return;
            }

            Data.AppInfo = response.AppInfo;
            Data.AppVersionInfo = response.AppVersionInfo;

            // The cast requires the main page's binding context to be a MainMasterDetailViewModel;
            // it runs only after the parameters are stored in Data.
            await ((MainMasterDetailViewModel)Application.Current.MainPage.BindingContext).Init();
            // Company search opens only when the flag equals 1 and Settings holds no company. A
            // null flag counts as 0 and leads to the news carousel.
            if (Data.AppInfo.ServerApplicationInfo_UseGenericApp.GetValueOrDefault(0) == 1 && string.IsNullOrEmpty(Settings.Company))
            {
                await NavigateTo<SearchCompanyViewModel>();
            }
            else
            {
                await NavigateTo<NewsCarouselViewModel>();
            }
        }
    }
}
