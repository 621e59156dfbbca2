/*
 * Prepares one business news item for its detail page. Init(BusinessNews) logs an analytics event
 * and builds the image URL from the API base address and the item's identifiers. It formats a
 * validity range when both dates are present, then publishes the item through News. The
 * parameterless Init does nothing, so the item must arrive through the typed overload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;

namespace ebank.ViewModels
{
    public class BusinessNewsDetailViewModel : BaseViewModel<BusinessNews>
    {
        private readonly IApiDataService _ApiDataService;
        private BusinessNews _News;
        private string _UrlSource;
        private string _Validity;

        #region Constructor
        public BusinessNewsDetailViewModel(INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
        }
        #endregion Constructor

        #region Observable Definition
        public BusinessNews News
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

        public string UrlSource
        {
            get
            {
                return _UrlSource;
            }
            set
            {
                _UrlSource = value;
                OnPropertyChanged(nameof(UrlSource));
            }
        }

        public string Validity
        {
            get
            {
                return _Validity;
            }
            set
            {
                _Validity = value;
                OnPropertyChanged(nameof(Validity));
            }
        }
        #endregion Observable Definition

        #region BaseViewModel Overrides
        public override async Task Init()
        {
        }

        public override async Task Init(BusinessNews news)
        {
            // A null item changes no bound property and sends no analytics event.
            if (news == null)
            {
                return;
            }

            AnalyticsService.TrackEvent("Entry Business News Detail Page", new Dictionary<string, string>
            {
                { "Title", news.CustomerNews_Title }
            });

            var baseCall = new BaseCallInfo();
            // The relative path is resolved against BaseUri with standard Uri rules, so a BaseUri
            // without a trailing slash loses its last path segment.
            Uri baseUri = new Uri(_ApiDataService.BaseUri, "api/BusinessNews/GetDetailBusinessNewsImage");
            // A missing customer id is sent as -1, so the URL always has four trailing segments.
            // For example, version 3, news 12, order 1 and no customer give ".../3/12/1/-1".
            int customerId = news.B2BS_Customer_Id.HasValue ? news.B2BS_Customer_Id.Value : -1;
            UrlSource = baseUri.ToString() + $"/{baseCall.AppVersionID}/{news.B2BS_CustomerNews_Id}/{news.CustomerNews_Order}/{customerId}";

            // Validity is set only when both dates exist; otherwise it keeps its previous value.
            // In the custom format, "/" is replaced by the current culture's date separator.
            if (news.CustomerNews_From.HasValue && news.CustomerNews_To.HasValue)
            {
                Validity = "Vigencia " + news.CustomerNews_From.Value.ToString("dd/MM/yyyy") + " - " + news.CustomerNews_To.Value.ToString("dd/MM/yyyy");
            }

            // Assigned last, so handlers bound to News run after UrlSource and Validity are ready.
            News = news;
        }
        #endregion BaseViewModel Overrides
    }
}
