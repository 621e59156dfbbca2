/*
 * Finds a company's app configuration by name and switches the whole app to that company's server.
 * The name typed in SearchValue, or the one saved in Settings.Company, is sent to
 * SearchGenericApp. On success the name is saved, a new ApiDataService for the returned REST URL
 * and a new AppData replace the registrations in App.Container, the company logo is downloaded
 * into the cache, and the main master-detail page is re-initialized and sent to the news carousel.
 * On failure the search box is cleared and the server message is shown. A QR command opens a
 * scanner popup bound to this same view model.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views.CustomControls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using TinyIoC;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class SearchCompanyViewModel : BaseViewModel
    {
        readonly IApiDataService _ApiDataService;

        /// <summary>
        /// Runs a search on the current SearchValue; the constructor also fires it automatically
        /// when a saved company exists.
        /// </summary>
        public Command SearchCommand { get; set; }

        public Command CancelTapCommand { get; set; }


        private string _SearchValue;
        public string SearchValue
        {
            get => _SearchValue;
            set
            {
                _SearchValue = value;
                OnPropertyChanged(nameof(SearchValue));
            }
        }
        public Command QREnrollmentCommand { get; set; }

        public SearchCompanyViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            SearchCommand = new Command(async () => await SearchCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
            // SearchValue is set before the commands are checked, so a company saved from an
            // earlier successful search starts its lookup as soon as this screen is built.
            SearchValue = Settings.Company;
            QREnrollmentCommand = new Command(async () => await QREnrollmentCommandAsync());
            if (!string.IsNullOrEmpty(SearchValue))
                SearchCommand.Execute(null);
        }

        /// <summary>
        /// Builds the logo address by resolving a fixed relative path against the company URL, and
        /// saves the image in the cache directory as "AppCustomLogo.png". If nothing is downloaded,
        /// the old cached file is kept and only an analytics event is recorded. It can run inside a
        /// search only because SearchCommandAsync resets IsBusy before calling it.
        /// </summary>
        private async Task DownloadGenericLogoAsync(string url)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                var cacheDir = FileSystem.CacheDirectory;
                Uri basePath = new Uri(new Uri(url), "App_Themes/Gartelin/img/AppLogo.png");
                var imageBytes = await ImageService.DownloadImageAsync(basePath);

                if (imageBytes != null)
                    File.WriteAllBytes(Path.Combine(cacheDir, "AppCustomLogo.png"), imageBytes);
                else
                {
                    AnalyticsService.TrackEvent("Problema Descargando Imagen genérica", new System.Collections.Generic.Dictionary<string, string> {
                            { "Method", "SearchCompanyViewModel.SearchCommandAsync()"},
                            { "Name", SearchValue},
                            { "URL", basePath.ToString() }
                        });
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> {
                            { "Method", "SearchCompanyViewModel.DownloadGenericLogoAsync()"},
                            { "Name", SearchValue}
                        });
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task QREnrollmentCommandAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // The popup takes this view model as its binding context, so its bindings refer to
                // this instance's properties and commands.
                var view = new ScanQRPopupPage();
                view.BindingContext = this;
                view.Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Left,
                };
                await PopupNavigation.Instance.PushAsync(view);
            }
            finally
            {
                // IsBusy is cleared once the popup has been pushed, not when it closes.
                IsBusy = false;
            }
        }

        private async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }

        #region Init VH
        public async override Task Init()
        {
        }
        #endregion

        private async Task SearchCommandAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            AppInfoResponse appInfoResponse = null;

            try
            {
                AnalyticsService.TrackEvent("Buscando Datos App Genérica", new System.Collections.Generic.Dictionary<string, string> {
                            { "Method", "SearchCompanyViewModel.SearchCommandAsync()"},
                            { "Name", SearchValue}
                        });

                // The animation is removed in the finally block, so it disappears whether the
                // search succeeds, fails or throws.
                await ShowLottie("cloud.json", Lottie.Forms.RepeatMode.Reverse);

                var request = new AppInfoRequest
                {
                    AppName = SearchValue,
                };

                appInfoResponse = await _ApiDataService.SearchGenericApp(request);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> {
                            { "Method", "SearchCompanyViewModel.SearchCommandAsync()"},
                            { "Name", SearchValue}
                        });
            }
            finally
            {
                IsBusy = false;
                await RemoveLottieAsync();
            }

            // An exception leaves appInfoResponse null, which falls through to the failure branch
            // with a null SessionTag.
            if (appInfoResponse?.SessionTag?.IsSuccessFull == true)
            {
                var container = App.Container;
                // The company name is stored only after a successful lookup, so a failed name is
                // never auto-searched on the next start.
                Settings.Company = SearchValue;
                var newApiService = new ApiDataService(new Uri(appInfoResponse.AppVersionInfo.ServerApplicationVersion_RestApiURL));
                // The old registration is removed before the new instance is added, so later
                // resolutions of IApiDataService get the service for the new URL. This view
                // model's own _ApiDataService field still holds the instance it was built with.
                container.Unregister<IApiDataService>();
                container.Register<IApiDataService, ApiDataService>(newApiService);
                // Data is replaced with an object that holds only the app info and version info
                // from this response, and the same instance is then registered in the container.
                Data = new AppData
                {
                    AppInfo = appInfoResponse.AppInfo,
                    AppVersionInfo = appInfoResponse.AppVersionInfo,
                };
                var data = Data;
                container.Unregister<AppData>();
                container.Register<AppData>(data);

                // Requires a successful response to include AppInfo, because the logo is looked up
                // under its eBank URL.
                await DownloadGenericLogoAsync(Data.AppInfo.ServerApplicationInfo_eBankURL);

                // Assumes the current main page is a MasterDetailPage bound to
                // MainMasterDetailViewModel. Its Init runs before the navigation so that it works
                // with the newly registered service and data.
                MasterDetailPage mainPage = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
                MainMasterDetailViewModel model = mainPage.BindingContext as MainMasterDetailViewModel;
                await model.Init();
                await model.NavigateTo<NewsCarouselViewModel>();
            }
            else
            {
                SearchValue = string.Empty;
                await ShowMessageAsync(appInfoResponse?.SessionTag);
            }
        }

    }
}
