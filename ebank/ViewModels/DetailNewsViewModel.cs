/*
 * Shows one news item received on navigation and can open its external link. Init with a NewsItem
 * logs the visit, sets the item's UrlSource to the API's detail image endpoint, stores the item in
 * News, and shows the link button only when the item has a link. OpenExternalUrlCommand then opens
 * that link through the system launcher.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.Models.Base;
using ebank.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using ebank.DataBase;

namespace ebank.ViewModels
{
    public class DetailNewsViewModel : BaseViewModel<NewsItem>
    {
        private readonly IApiDataService _ApiDataService;
        private NewsItem _News;
        private bool _ShowUrlButton;

        #region Constructor
        public DetailNewsViewModel(INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            OpenExternalUrlCommand = new Command(async () =>
                 await OpenExternalUrlCommandAsync());
        }
        #endregion Constructor

        #region Observable Definition
        public NewsItem News
        {
            get
            {
                return _News;
            }
            set
            {
                _News = value;
                OnPropertyChanged(nameof(News));
            }
        }
        public bool ShowUrlButton
        {
            get
            {
                return _ShowUrlButton;
            }
            set
            {
                _ShowUrlButton = value;
                OnPropertyChanged(nameof(ShowUrlButton));
            }
        }
        public Command OpenExternalUrlCommand { get; }
        #endregion Observable Definition

        #region Private
        private async Task OpenExternalUrlCommandAsync()
        {
            // Only a well-formed absolute URI is opened. Relative or malformed text does nothing
            // and shows no message.
            if (Uri.TryCreate(_News.ERPClientApplicationNews_Url, UriKind.Absolute, out Uri url))
                await Launcher.OpenAsync(url);
        }
        #endregion Private

        #region BaseViewModel Overrides
        public override async Task Init()
        {
        }

        public override async Task Init(NewsItem news)
        {
            AnalyticsService.TrackEvent("Entry Detail Page", new System.Collections.Generic.Dictionary<string, string>
            {
                { "Title", news.ERPApplicationNews_Title }
            });

            var baseCall = new BaseCallInfo();
            // Under the usual Uri rules, if BaseUri does not end with a slash, its last path
            // segment is replaced by this relative path rather than extended.
            Uri baseUri = new Uri(_ApiDataService.BaseUri, "api/News/GetDetailCarouselNewsImage");
            // Appends the app version id and the news id as two more path segments, producing the
            // address the detail image is loaded from.
            news.UrlSource = baseUri.ToString() + $"/{baseCall.AppVersionID}/{news.APP_ERPApplicationNews_Id}";
            // UrlSource is filled before News is assigned, so views bound to News read the final
            // image address after the change notification.
            News = news;

            // A missing, empty or whitespace-only link hides the button, which matches the command
            // only acting on a parsable URI.
            ShowUrlButton = !string.IsNullOrWhiteSpace(_News.ERPClientApplicationNews_Url);
        }
        #endregion BaseViewModel Overrides
    }
}
