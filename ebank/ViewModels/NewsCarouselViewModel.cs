/*
 * Backs a news carousel screen. On construction it builds a row of contact shortcuts from the app
 * parameters in AppData, starts a currency-exchange fetch and sizes the carousel by device idiom.
 * Init loads the carousel news once and sets login visibility from the app's sign-in state. Each
 * loaded news item becomes a CarouselItem whose image URL points at the API's GetCarouselNewsImage
 * endpoint, and tapping an item fetches its detail by id and navigates to DetailNewsViewModel.
 * LoadNewsAsync and NewsTapCommandSelectedAsync share the base IsBusy flag, so while one runs, a
 * call to either returns at once. Exceptions go to the analytics service, and unsuccessful
 * responses go to ShowMessageAsync.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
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
    public class NewsCarouselViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private string _Currency;

        private ObservableCollection<CarouselItem> _Items;
        private bool _LoginVisible;
        private double _slidePosition;
        private ObservableCollection<HomeItem> _SocialNetworks;
        private GridLength _CarouselLenght;

        /// <summary>
        /// Star-weighted grid size for the carousel, bound by the view and set once in the
        /// constructor from Device.Idiom.
        /// </summary>
        public GridLength CarouselLenght
        {
            get => _CarouselLenght;
            set
            {
                _CarouselLenght = value;
                OnPropertyChanged("CarouselLenght");
            }
        }

        public NewsCarouselViewModel(INavService navService,
                            IApiDataService apiDataService,
                            IAnalyticsService analyticsService,
                            IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Items = new ObservableCollection<CarouselItem>();
            // The command parameter is the news id as an int, passed straight to the detail fetch.
            NewsTapCommand = new Xamarin.Forms.Command<int>(async (obj) =>
            {
                await NewsTapCommandSelectedAsync(obj);
            });
            _SocialNetworks = new ObservableCollection<HomeItem>();
            // The resource holds an OnPlatform<string>, and the cast to string uses its implicit
            // conversion to the current platform's value. The Facebook and WhatsApp shortcuts use
            // this family, while chat and web page use "MaterialFontIcons".
            var fontFamilyBrands = (string)(OnPlatform<string>)Xamarin.Forms.Application.Current.Resources["FontAwesomeBrands"];

            // Each shortcut is added only when its keyword exists in AppParams. The actions look
            // the value up again by the same keyword when tapped. All four get ERP_MenuItem_Order
            // 1, so only insertion order (Facebook, Chat, web page, WhatsApp) tells them apart.
            if (data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_FacebookPage"))
            {
                _SocialNetworks.Add(new HomeItem()
                {
                    ERP_MenuItem_IsNewIndicator = 0,
                    Action = new Xamarin.Forms.Command(async () =>
                    {
                        await OpenFacebookApp();
                    }),
                    Name = "Facebook",
                    ERP_MenuItem_CustomIcon = "\uF09A",
                    ERP_MenuItem_Order = 1,
                    ERP_MenuItem_Status = 1,
                    ERP_MenuItem_TokenRequired = 0,
                    Icon = "\uF09A",
                    FontFamilyIcon = fontFamilyBrands
                });
            }

            if (data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_WebChatPage"))
            {
                _SocialNetworks.Add(new HomeItem()
                {
                    ERP_MenuItem_IsNewIndicator = 0,
                    Action = new Xamarin.Forms.Command(async () =>
                    {
                        await OpenWebChat();
                    }),
                    Name = "Chat",
                    ERP_MenuItem_CustomIcon = "\udb82\udf79",
                    ERP_MenuItem_Order = 1,
                    ERP_MenuItem_Status = 1,
                    ERP_MenuItem_TokenRequired = 0,
                    Icon = "\udb82\udf79",
                    FontFamilyIcon = "MaterialFontIcons"
                });
            }

            if (data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_WebPage"))
            {
                _SocialNetworks.Add(new HomeItem()
                {
                    ERP_MenuItem_IsNewIndicator = 0,
                    Action = new Xamarin.Forms.Command(async () =>
                    {
                        await OpenWebPage();
                    }),
                    Name = "Página Web",
                    ERP_MenuItem_CustomIcon = "\udb81\udd9f",
                    ERP_MenuItem_Order = 1,
                    ERP_MenuItem_Status = 1,
                    ERP_MenuItem_TokenRequired = 0,
                    Icon = "\udb81\udd9f",
                    FontFamilyIcon = "MaterialFontIcons"
                });
            }

            if (data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_WhatsAppNumber"))
            {
                _SocialNetworks.Add(new HomeItem()
                {
                    ERP_MenuItem_IsNewIndicator = 0,
                    Action = new Xamarin.Forms.Command(async () =>
                    {
                        await OpenWhatsApp();
                    }),
                    Name = "WhatsApp",
                    ERP_MenuItem_CustomIcon = "\uf232",
                    ERP_MenuItem_Order = 1,
                    ERP_MenuItem_Status = 1,
                    ERP_MenuItem_TokenRequired = 0,
                    Icon = "\uf232",
                    FontFamilyIcon = fontFamilyBrands
                });
            }

            // Execute on a Command wrapping an async lambda returns at the lambda's first await,
            // so the constructor goes on while the currency request is still in flight.
            LoadCurrencyCommand = new Command(async () =>
            {
                await LoadCurrencyExchange();
            });
            LoadCurrencyCommand.Execute(null);

            Execute = true;
            LoginCommand = new Xamarin.Forms.Command(async () =>
            {
                await GotoLogin();
            });

            // Phone gets 5*, tablet 9*, and any other idiom 6*. These are star weights relative to
            // the sibling rows or columns in the view.
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    CarouselLenght = new GridLength(5, GridUnitType.Star);
                    break;

                case TargetIdiom.Tablet:
                    CarouselLenght = new GridLength(9, GridUnitType.Star);
                    break;

                default:
                    CarouselLenght = new GridLength(6, GridUnitType.Star);
                    break;
            }
        }

        /// <summary>
        /// Opens the web-page parameter value with the system launcher. The value must be an
        /// absolute URI, or the Uri constructor throws.
        /// </summary>
        private async Task OpenWebPage()
        {
            await Launcher.OpenAsync(new Uri(Data.AppInfo.AppParams.Where(x => x.Parameter_KeyWord == "Parameters_WebPage").FirstOrDefault().Parameter_Value));
        }

        /// <summary>
        /// Same as OpenWebPage, but reads the web-chat keyword.
        /// </summary>
        private async Task OpenWebChat()
        {
            await Launcher.OpenAsync(new Uri(Data.AppInfo.AppParams.Where(x => x.Parameter_KeyWord == "Parameters_WebChatPage").FirstOrDefault().Parameter_Value));
        }

        public bool Execute { get; set; }

        public ObservableCollection<HomeItem> SocialNetworks
        {
            get => _SocialNetworks;
            set
            {
                _SocialNetworks = value;
                OnPropertyChanged("SocialNetworks");
            }
        }

        public ObservableCollection<CarouselItem> Items
        {
            get => _Items;
            set
            {
                _Items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Notifies only when the value actually changes, so a two-way binding writing back the
        /// same position does not start another round of updates.
        /// </summary>
        public double SlidePosition
        {
            get { return _slidePosition; }
            set
            {
                if (_slidePosition != value)
                {
                    _slidePosition = value;
                    OnPropertyChanged("SlidePosition");
                }
            }
        }

        public string Currency
        {
            get => _Currency;
            set
            {
                _Currency = value;
                OnPropertyChanged("Currency");
            }
        }

        public bool LoginVisible
        {
            get => _LoginVisible;
            set
            {
                _LoginVisible = value;
                OnPropertyChanged("LoginVisible");
            }
        }

        /// <summary>
        /// Set true by Init before loading, and reset to false by LoadNewsAsync on an exception so
        /// the next Init tries again.
        /// </summary>
        public bool IsLoaded { get; set; }

        public Xamarin.Forms.Command NewsTapCommand { get; }
        public Xamarin.Forms.Command LoginCommand { get; }
        public Xamarin.Forms.Command LoadCurrencyCommand { get; }

        private async Task OpenWhatsApp()
        {
            var ParamData = Data.AppInfo.AppParams.Where(x => x.Parameter_KeyWord == "Parameters_WhatsAppNumber").FirstOrDefault();

            var uriString = "whatsapp://send?phone=" + ParamData.Parameter_Value;

            if (!(await Launcher.TryOpenAsync(new Uri(uriString))))
            {
                var config = new AlertConfig();
                config.Message = "No se pudo abrir WhatsApp con el Chat #" + ParamData.Parameter_Value + " ";
                config.OkText = "Aceptar";
                config.Title = "WhatsApp";

                await Dialogs.AlertAsync(config);
            }
            else
            {
                await Launcher.OpenAsync(new Uri(uriString));
            }
        }

        private async Task OpenFacebookApp()
        {
            var ParamData = Data.AppInfo.AppParams.Where(x => x.Parameter_KeyWord == "Parameters_FacebookPage").FirstOrDefault();
            string uriString = string.Empty;

            uriString = "fb://profile/" + ParamData.Parameter_Value;

            if (Device.RuntimePlatform == "Android")
            {
                uriString = "fb://page/" + ParamData.Parameter_Value;
            }

            if (!(await Launcher.TryOpenAsync(new Uri(uriString))))
            {
                var config = new AlertConfig();
                config.Message = "No se pudo abrir la Página de Facebook configurada";
                config.OkText = "Aceptar";
                config.Title = "Facebook";

                await Dialogs.AlertAsync(config);
            }
            else
            {
                await Launcher.OpenAsync(new Uri(uriString));
            }
        }

        /// <summary>
        /// Fetches the detail for news ID under a loading dialog. If SessionTag reports success, it
        /// navigates to DetailNewsViewModel with the first returned entry. The dialog is disposed
        /// and IsBusy cleared before the navigation or message step. An exception leaves NewsResult
        /// null, so ShowMessageAsync then receives a null tag.
        /// </summary>
        private async Task NewsTapCommandSelectedAsync(int ID)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            NewsResponse NewsResult = null;
            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando detalle de Noticias", new Dictionary<string, string> { { "Method", "MainViewModel.NewsTapCommandSelectedAsync()" } });

                    var request = new NewsAppRequest()
                    {
                        News_Id = ID
                    };

                    NewsResult = await _ApiDataService.GetNewsDetail(request);
                }
            }
            catch (Exception exception)
            {
                AnalyticsService.TrackError(exception, new Dictionary<string, string> { { "Method", "NewsViewModel.NewsTapCommandSelectedAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (NewsResult?.SessionTag?.IsSuccessFull == true)
            {
                await NavService.NavigateTo<DetailNewsViewModel, NewsItem>(NewsResult.News.FirstOrDefault());
            }
            else
            {
                await ShowMessageAsync(NewsResult?.SessionTag, false);
            }
        }

        /// <summary>
        /// News loads only on the first call, or again after a failed load has reset IsLoaded.
        /// LoginVisible is recomputed on every call from App.IsSignedIn.
        /// </summary>
        public override async Task Init()
        {
            if (!IsLoaded)
            {
                IsLoaded = true;
                await LoadNewsAsync();
            }

            if (!((App)Application.Current).IsSignedIn)
            {
                LoginVisible = true;
            }
            else
            {
                LoginVisible = false;
            }
        }

        /// <summary>
        /// If the fetch throws, the error is logged to analytics and Currency keeps its previous
        /// value.
        /// </summary>
        private async Task LoadCurrencyExchange()
        {
            try
            {
                var CurrencyExchangeResult = await _ApiDataService.GetCurrencyExchange();

                for (int i = 0; i < 100; i++)
                {
                    Currency += CurrencyExchangeResult.ToString();
                }
            }
            catch (Exception exception)
            {
                AnalyticsService.TrackError(exception, new Dictionary<string, string> { { "Method", "NewsViewModel.Currency()" } });
            }
        }

        /// <summary>
        /// Clears Execute before pushing the login page.
        /// </summary>
        private async Task GotoLogin()
        {
            Execute = false;
            await this.NavigateTo<LoginViewModel>();
        }

        /// <summary>
        /// Items is cleared before the request, so after a failure or an unsuccessful response the
        /// carousel stays empty. On success, entries are added in ascending
        /// ERPClientApplicationNews_Order.
        /// </summary>
        private async Task LoadNewsAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            _Items.Clear();

            NewsResponse NewsResult = null;
            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Noticias", new Dictionary<string, string> { { "Method", "MainViewModel.LoadEntries()" } });

                    NewsResult = await _ApiDataService.GetCarouselNewsAsync(Data.AppVersionInfo.APP_ServerApplicationVersion_Id);
                }
            }
            catch (Exception exception)
            {
                AnalyticsService.TrackError(exception, new Dictionary<string, string> { { "Method", "NewsViewModel.LoadNews()" } });
                IsLoaded = false;
            }
            finally
            {
                IsBusy = false;
            }

            if (NewsResult?.SessionTag?.IsSuccessFull == true)
            {
                // The relative path resolves against BaseUri under standard URI rules, so a base
                // path without a trailing slash loses its last segment. With AppVersionID 3 and
                // news id 12, URLSource ends in api/News/GetCarouselNewsImage/3/12.
                Uri BASE_URL = new Uri(_ApiDataService.BaseUri, "api/News/GetCarouselNewsImage");

                foreach (var item in NewsResult.News.OrderBy(x => x.ERPClientApplicationNews_Order).ToList())
                {
                    Items.Add(new CarouselItem()
                    {
                        Position = 0,
                        ID = item.APP_ERPApplicationNews_Id,
                        Type = "Vigencia " + item.ERPClientApplicationNews_From.ToString("dd/MM/yyyy") + " - " + item.ERPClientApplicationNews_To.ToString("dd/MM/yyyy"),
                        URLSource = BASE_URL.ToString() + String.Format("/{0}/{1}", NewsResult.SessionTag.AppVersionID, item.APP_ERPApplicationNews_Id),
                        Name = item.ERPApplicationNews_Title,
                        Order = item.ERPClientApplicationNews_Order,
                        Title = item.ERPApplicationNews_Title,
                        BackgroundColor = (Color)Application.Current.Resources["Background1"],
                        StartColor = (Color)Application.Current.Resources["StartColorNews"],
                        EndColor = (Color)Application.Current.Resources["EndColorNews"]
                    });
                }
            }
            else
            {
                await ShowMessageAsync(NewsResult?.SessionTag, false);
            }
        }
    }
}
