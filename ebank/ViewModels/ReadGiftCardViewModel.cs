/*
 * Looks up a gift card from the data in QRData and opens its redemption screen. ReadedTapCommand
 * sends QRData to the API search inside a loading dialog. A successful session tag navigates to
 * the redemption view model with the returned card; otherwise the tag's message is shown.
 * CancelTapCommand only navigates back, and the base IsBusy flag blocks overlapping lookups.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class ReadGiftCardViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        public ReadGiftCardViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            ReadedTapCommand = new Command(async () => await ReadedTapCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
        }

        async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }

        async Task ReadedTapCommandAsync()
        {
            // Taps during a running lookup are ignored; finally resets IsBusy whether the call
            // succeeds, fails or throws.
            if (IsBusy) return;

            IsBusy = true;
            GiftCardRedeemAppResponse vclRed = null;

            try
            {
                #region [  Analytics  ]

                AnalyticsService.TrackEvent(
                    "Buscando tarjeta de regalo",
                    new Dictionary<string, string>()
                    {
                        { "Method",  "ReadGiftCardViewModel.ReadedTapCommandAsync()"}
                    });
                #endregion
                // The loading dialog is disposed on leaving the using block, so it is closed
                // before navigation or any message.
                using (Dialogs.Loading("Identificando Tarjeta...", null, null, true, null))
                {
                    var rqRed = new GiftCardRedeemAppRequest()
                    {
                        GiftCardNumber = QRData
                    };
                    vclRed = await _ApiDataService.SearchGiftCard(rqRed);
                }
                if (vclRed.SessionTag.IsSuccessFull)
                {
                    await NavService.NavigateTo<RedeemGiftCardViewModel, GiftCard>(vclRed.GiftCard);
                    return;
                }
                await ShowMessageAsync(vclRed?.SessionTag, false);
            }
            #region [  Exceptions  ]
            catch (Exception vclEx)
            {
                // Errors are only reported to analytics; the screen stays as it was, with no
                // prompt to the user.
                AnalyticsService.TrackError(
                    vclEx,
                    new Dictionary<string, string>()
                    {
                        { "Method", "ViewModel.ReadedTapCommandAsync()" }
                    });
            }
            #endregion
            finally { IsBusy = false; }
        }

        public Command ReadedTapCommand { get; set; }
        public Command CancelTapCommand { get; set; }
        /// <summary>
        /// Set from elsewhere in the assembly before the command runs, and passed unchanged as the
        /// card number to search.
        /// </summary>
        public string QRData { get; internal set; }

        public override async Task Init()
        {
        }
    }
}
