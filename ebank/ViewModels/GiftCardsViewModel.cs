/*
 * Shows the customer's gift cards and looks up a card by a scanned or typed number. Init loads the
 * list from the API and gives each card a background image URL. TapCommand sends a number to the
 * search call and, on success, navigates to the redeem screen with the returned card. Both calls
 * share the IsBusy flag, so a tap made during loading is ignored.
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
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class GiftCardsViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        public GiftCardsViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // The command parameter is passed unchanged as GiftCardNumber.
            TapCommand = new Command<string>(async (obj) =>
            {
                await ReadedTapCommandAsync(obj);
            });
            _GiftCards = new ObservableCollection<GiftCard>();
        }

        async Task ReadedTapCommandAsync(string qr)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            GiftCardRedeemAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Buscando tarjeta de regalo", new Dictionary<string, string> { { "Method", "ReadGiftCardViewModel.ReadedTapCommandAsync()" } });
                // The loading dialog closes when the using block ends, before the result is shown
                // or navigation starts.
                using (var DialoLoad = Dialogs.Loading("Identificando Tarjeta..."))
                {
                    GiftCardRedeemAppRequest vloRequest = new GiftCardRedeemAppRequest
                    {
                        GiftCardNumber = qr
                    };
                    response = await _ApiDataService.SearchGiftCard(vloRequest);
                }

                // A null response throws here, and the catch below tracks it without showing any
                // message.
                if (response.SessionTag.IsSuccessFull)
                {
                    await NavService.NavigateTo<RedeemGiftCardViewModel, GiftCard>(response.GiftCard);
                }
                else
                {
                    await ShowMessageAsync(response?.SessionTag);
                }
            }
            catch (Exception exc)
            {
                AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "ViewModel.ReadedTapCommandAsync()" } });
            }
            finally
            {
                // The flag is reset in finally so that a call which threw still allows the next
                // tap.
                IsBusy = false;
            }
        }

        public Command TapCommand { get; set; }

        public override async Task Init()
        {
            await LoadGiftCardsAsync();
        }

        private ObservableCollection<GiftCard> _GiftCards;

        public ObservableCollection<GiftCard> GiftCards
        {
            get { return _GiftCards; }
            set
            {
                _GiftCards = value;
                OnPropertyChanged(nameof(GiftCards));
            }
        }

        /// <summary>
        /// Same busy guard as the tap handler; a second call made while one is running returns at
        /// once.
        /// </summary>
        private async Task LoadGiftCardsAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            GiftCardRedeemAppResponse response = null;
            GiftCardRedeemAppRequest vloRequest = null;

            try
            {
                AnalyticsService.TrackEvent("Buscando tarjeta de regalo", new Dictionary<string, string> { { "Method", "ReadGiftCardViewModel.LoadGiftCardsAsync()" } });
                using (var DialoLoad = Dialogs.Loading("Identificando Tarjeta..."))
                {
                    // The request is kept outside the using block because its SessionTag supplies
                    // the AppVersionID for the image URLs below.
                    vloRequest = new GiftCardRedeemAppRequest
                    {
                        Status = "DIS"
                    };
                    response = await _ApiDataService.GetCustomerGiftCards(vloRequest);
                }

                if (response.SessionTag.IsSuccessFull)
                {
                    foreach(GiftCard vloGiftCard in response.GiftCards)
                    {
                        var url = new Uri(_ApiDataService.BaseUri, "api/Savings/GetGiftCardArt");
                        // Each URL is the art endpoint plus
                        // /{AppVersionID}/{GIFTC_GiftCardType_Id}. With AppVersionID 3 and type 5
                        // it ends in /GetGiftCardArt/3/5, so cards of one type get the same image
                        // URL.
                        vloGiftCard.CardBackgroundUrl = url + string.Format("/{0}/{1}", vloRequest.SessionTag.AppVersionID, vloGiftCard.GIFTC_GiftCardType_Id);
                    }
                    // The collection is replaced rather than filled, so the setter notifies the
                    // binding.
                    GiftCards = new ObservableCollection<GiftCard>(response.GiftCards);
                }
                else
                {
                    await ShowMessageAsync(response?.SessionTag);
                }
            }
            catch (Exception exc)
            {
                AnalyticsService.TrackError(exc, new Dictionary<string, string> { { "Method", "ViewModel.LoadGiftCardsAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
