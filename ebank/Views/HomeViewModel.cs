/*
 * Builds the home screen: a list of recent transactions, the user's name, a terms check and a news
 * carousel, plus commands that open the digital card popup and a news detail page. Init runs the
 * transaction load, then CheckTermAndConditions, then LoadNewsAsync, one after another. Each step
 * returns at once if IsBusy is still set, so all three run only because they are called in
 * sequence and each clears IsBusy in its finally. Items is refilled in place while Transactions is
 * replaced, and a news tap uses the same IsBusy flag.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;        
        
        private ObservableCollection<TransactionItem> _Transactions;
        private string _UserName;
        private bool _TermAndConditionsToggled;
        private string _TermAndConditions;
        private ObservableCollection<CarouselItem> _Items;

        public ICommand GotoDigitalCardCommand
        {
            get
            {
                // The getter builds a new command on every read. The profile is loaded before the
                // popup is pushed, so the page opens with its data already bound.
                return new Command(async () =>
                {
                    DigitalCardViewModel vloViewModel = App.Container.Resolve<DigitalCardViewModel>();
                    var vloPage = new DigitalCardPage { BindingContext = vloViewModel };
                    await vloViewModel.LoadCustomerProfile();
                    await PopupNavigation.Instance.PushAsync(vloPage);
                });
            }
        }

        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public bool TermAndConditionsToggled
        {
            get { return _TermAndConditionsToggled; }
            set
            {
                _TermAndConditionsToggled = value;
                OnPropertyChanged(nameof(TermAndConditionsToggled));
            }
        }

        public string TermAndConditions
        {
            get { return _TermAndConditions; }
            set
            {
                _TermAndConditions = value;
                OnPropertyChanged(nameof(TermAndConditions));
            }
        }

        public ObservableCollection<CarouselItem> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                _Items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        public Command NewsTapCommand { get; }

        public HomeViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Transactions = new ObservableCollection<TransactionItem>();
            _Items = new ObservableCollection<CarouselItem>();

            // Receives a news id from the view and passes it to the detail load.
            NewsTapCommand = new Command<int>(async (obj) =>
            {
                await NewsTapCommandSelectedAsync(obj);
            });
        }

        public ObservableCollection<TransactionItem> Transactions
        {
            get { return _Transactions; }
            set
            {
                _Transactions = value;
                OnPropertyChanged(nameof(Transactions));
            }
        }

        public byte[] Person_Photo { get; private set; }

        public string FullName { get; private set; }

        public string Person_IdNumber { get; private set; }

        public async override Task Init()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                AnalyticsService.TrackEvent("Cargando lista transaciones generales", new Dictionary<string, string> { { "Method", "HomeViewModel.Init()" } });
                var response = await _ApiDataService.GetGeneralTransactions(new BaseRequest());
                // The server list is copied field by field into new TransactionItem objects.
                if (response != null && response.SessionTag.IsSuccessFull)
                {
                    Transactions = new ObservableCollection<TransactionItem>();
                    foreach (var item in response.Transactions)
                    {
                        Transactions.Add(new TransactionItem
                        {
                            Description = item.Description,
                            Title = item.Title,
                            TransactionTime = item.TransactionTime
                        });
                    }
                }
                else
                {
                    // On a failed or null response, a single local welcome entry stamped with the
                    // current time is shown instead.
                    Transactions = new ObservableCollection<TransactionItem>
                    {
                        new TransactionItem
                        {
                            Title = "Bienvenido " + Data.UserInfo.UserName,
                            Description = "Login Exitoso",
                            TransactionTime = DateTime.Now
                        }
                    };
                }
            }
            catch (Exception exc)
            {
                // An exception thrown by the request leaves Transactions unchanged, which on first
                // load is the empty collection from the constructor.
                AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "HomeViewModel.Init()" } });
            }
            finally 
            {
                IsBusy = false;
            }

            // Set after the try, so the name shows even when the transaction call fails.
            UserName = Data.UserInfo.UserName;
            await CheckTermAndConditions();
            await LoadNewsAsync();
        }

        /// <summary>
        /// Shares IsBusy with Init, and runs only because Init's finally cleared the flag just
        /// before this call.
        /// </summary>
        private async Task CheckTermAndConditions()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            TermAndConditionsAppResponse vloResponse = null;

            try
            {
                AnalyticsService.TrackEvent("Revisando Terminos y Condiciones", new Dictionary<string, string> { { "Method", "HomeViewModel.CheckTermAndConditions()" } });
                vloResponse = await _ApiDataService.CheckTermAndConditionsLastVersionAccomplish(new BaseRequest());
            }
            catch (Exception exc)
            {
                AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "HomeViewModel.CheckTermAndConditions()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // Navigation to the terms page happens only when the call succeeded, the latest
            // version is not yet accepted and there is text to show.
            if (vloResponse != null && vloResponse.SessionTag.IsSuccessFull && !vloResponse.IsLastVersionAccomplish && !string.IsNullOrEmpty(vloResponse.TermAndConditionsText))
            {
                // CanNavigate is set to false before the terms page is pushed, and this view model
                // never sets it back.
                NavService.CanNavigate = false;
                await NavService.NavigateTo<TermAndConditionsViewModel, TermAndConditionsAppResponse>(vloResponse);
            }
        }

        private async Task LoadNewsAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The carousel is cleared in place before the request, so a failed call leaves it
            // empty. The same bound instance is refilled, so no property notification is needed.
            _Items.Clear();
            BusinessNewsResponse newsResponse = null;

            try
            {
                AnalyticsService.TrackEvent("Cargando Noticias", new Dictionary<string, string> { { "Method", "HomeViewModel.LoadNewsAsync()" } });
                BusinessNewsRequest vloRequest = new BusinessNewsRequest();
                newsResponse = await _ApiDataService.GetBusinessNews(vloRequest);
            }
            catch (Exception exc)
            {
                AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "HomeViewModel.LoadNewsAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if(newsResponse != null && newsResponse.SessionTag.IsSuccessFull)
            {
                var i = 1;
                // Position counts from 1 in response order: three news items get positions 1, 2
                // and 3.
                foreach(var news in newsResponse?.DataBusinessNews)
                {
                    // The image URL is this endpoint plus /{AppVersionID}/{news
                    // id}/{order}/{customer id}, with AppVersionID taken from the response tag.
                    // For version 3, news 7, order 2 and no customer it ends in
                    // /GetDetailBusinessNewsImage/3/7/2/-1.
                    var url = new Uri(_ApiDataService.BaseUri, "api/BusinessNews/GetDetailBusinessNewsImage");
                    // A news item without a customer id is sent as -1 in the image URL.
                    int CustomerId = news.B2BS_Customer_Id.HasValue ? news.B2BS_Customer_Id.Value : -1;
                    // B2BS_CustomerNews_Id, CustomerNews_Order, CustomerNews_From and
                    // CustomerNews_To are read with .Value, so each must be set. Otherwise an
                    // InvalidOperationException escapes, because this loop is outside the try.
                    _Items.Add(new CarouselItem
                    {
                        Position = i,
                        ID = news.B2BS_CustomerNews_Id.Value,
                        Description = news.CustomerNews_Detail,
                        Type = "Vigencia " + news.CustomerNews_From.Value.ToString("dd/MM/yyyy") + " - " + news.CustomerNews_To.Value.ToString("dd/MM/yyyy"),
                        URLSource = url + string.Format("/{0}/{1}/{2}/{3}", newsResponse.SessionTag.AppVersionID, news.B2BS_CustomerNews_Id, news.CustomerNews_Order, CustomerId),
                        Name = news.CustomerNews_Title,
                        Order = news.CustomerNews_Order.Value,
                        Title = news.CustomerNews_Title,
                        BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["Background1"],
                        StartColor = (Color)Xamarin.Forms.Application.Current.Resources["StartColorNews"],
                        EndColor = (Color)Xamarin.Forms.Application.Current.Resources["EndColorNews"]
                    });
                    i++;
                }    
            }
            else
            {                
                // ShowMessageAsync gets a null tag when the call threw or returned null.
                await ShowMessageAsync(newsResponse?.SessionTag);                
            }
        }

        /// <summary>
        /// Uses the same IsBusy guard, so a tap made while the home screen is still loading is
        /// ignored.
        /// </summary>
        private async Task NewsTapCommandSelectedAsync(int ID)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            BusinessNewsResponse newsResponse = null;

            try
            {
                using (var loading = Dialogs.Loading("Cargando...")) 
                {
                    AnalyticsService.TrackEvent("Cargando detalle de Noticias", new Dictionary<string, string> { { "Method", "HomeViewModel.NewsTapCommandSelectedAsync()" } });
                    BusinessNewsRequest vloRequest = new BusinessNewsRequest
                    {
                        News_Id = ID
                    };
                    newsResponse = await _ApiDataService.GetBusinessNewsDetail(vloRequest);
                }
            }
            catch (Exception exc)
            {
                AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "HomeViewModel.NewsTapCommandSelectedAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (newsResponse != null && newsResponse.SessionTag.IsSuccessFull)
            {
                // Only the first item of the detail response is passed on; FirstOrDefault gives
                // null when that list is empty.
                await NavService.NavigateTo<BusinessNewsDetailViewModel, BusinessNews>(newsResponse.DataBusinessNews.FirstOrDefault());
            }
            else
            {
                await ShowMessageAsync(newsResponse?.SessionTag);
            }
        }
    }
}
