/*
 * Loads all news for the app version once per Init and splits them into carousel entries
 * (ShowInCarrousel 1) and list entries (ShowInCarrousel 0). Entries with any other value go into
 * neither collection. The first carousel entry is preselected. ViewCommand opens the selected
 * entry and NewsTapCommand opens a tapped one, both by navigating to DetailNewsViewModel with the
 * NewsItem. Load failures are logged, reset IsLoaded so a later Init retries, and show an alert.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class NewsViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<NewsItem> _CarouselNews;
        private ObservableCollection<NewsItem> _ListNews;
        private NewsItem _NewsSelected;

        public NewsViewModel(INavService navService,
                            IApiDataService apiDataService,
                            IAnalyticsService analyticsService,
                            IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _CarouselNews = new ObservableCollection<NewsItem>();
            _ListNews = new ObservableCollection<NewsItem>();
            ViewCommand = new Xamarin.Forms.Command(async () =>
            {
                await HandleActionAsync();
            });
            NewsTapCommand = new Xamarin.Forms.Command<NewsItem>(async (obj) =>
            {
                await NewsTapCommandSelectedAsync(obj);
            });
        }

        /// <summary>
        /// Set to the first carousel entry after a successful load. ViewCommand navigates with it,
        /// so it stays null when no entry has ShowInCarrousel 1.
        /// </summary>
        public NewsItem NewsSelected
        {
            get => _NewsSelected;
            set
            {
                _NewsSelected = value;
                OnPropertyChanged("NewsSelected");
            }
        }

        /// <summary>
        /// Set true by Init before loading, and reset by LoadNewsAsync on an exception.
        /// </summary>
        public bool IsLoaded { get; set; }

        public ObservableCollection<NewsItem> CarouselNews
        {
            get => _CarouselNews;
            set
            {
                _CarouselNews = value;
                OnPropertyChanged("CarouselNews");
            }
        }

        public ObservableCollection<NewsItem> ListNews
        {
            get => _ListNews;
            set
            {
                _ListNews = value;
                OnPropertyChanged("ListNews");
            }
        }

        public Command ViewCommand { get; set; }
        public Xamarin.Forms.Command NewsTapCommand { get; }

        private async Task NewsTapCommandSelectedAsync(NewsItem obj)
        {
            await NavService.NavigateTo<DetailNewsViewModel, NewsItem>(obj);
        }

        private async Task HandleActionAsync()
        {
            await NavService.NavigateTo<DetailNewsViewModel, NewsItem>(NewsSelected);
        }

        public override async Task Init()
        {
            if (!IsLoaded)
            {
                IsLoaded = true;
                await LoadNewsAsync();
            }
        }

        /// <summary>
        /// The Clear calls empty the current collections right away. A successful load then
        /// replaces both properties with new collections, and those setters raise change
        /// notifications so bindings pick up the new instances. Returns at once if a load is
        /// already running.
        /// </summary>
        private async Task LoadNewsAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            _CarouselNews.Clear();
            _ListNews.Clear();

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Noticias", new Dictionary<string, string> { { "Method", "MainViewModel.LoadEntries()" } });

                    NewsResponse NewsResult = await _ApiDataService.GetNewsAsync(Data.AppVersionInfo.APP_ServerApplicationVersion_Id);

                    if (NewsResult.SessionTag.IsSuccessFull)
                    {
                        CarouselNews = new ObservableCollection<NewsItem>(NewsResult.News.Where(x => x.ERPClientApplicationNews_ShowInCarrousel == 1));
                        ListNews = new ObservableCollection<NewsItem>(NewsResult.News.Where(x => x.ERPClientApplicationNews_ShowInCarrousel == 0));

                        // Only preselects when the carousel has at least one entry; otherwise
                        // NewsSelected keeps its earlier value.
                        if(CarouselNews.Count() > 0)
                            NewsSelected = CarouselNews[0];
                    }
                    else
                    {
                        await ShowMessageAsync(NewsResult?.SessionTag, false);
                    }
                }
            }
            catch (Exception exception)
            {
                AnalyticsService.TrackError(exception, new Dictionary<string, string> { { "Method", "NewsViewModel.LoadNews()" } });
                // Resetting IsLoaded lets the next Init attempt the load again.
                IsLoaded = false;
                await Dialogs.AlertAsync("No se pudieron cargar las noticias.");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
