/*
 * Shows one savings account and loads its transaction history from the API. Init(parameter) stores
 * the account in Saving and then calls LoadSavingAccounts, which asks for that account's history,
 * including informative transactions. IsBusy keeps a second load from overlapping, and a loading
 * dialog is shown during the call. Failures are logged to analytics, and any unsuccessful or
 * missing response is passed to ShowMessageAsync instead of updating the list.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;

namespace ebank.ViewModels
{
    public class SavingsAccountDetailViewModel : BaseViewModel<SavingsAccountItem>
    {
        readonly IApiDataService _ApiDataService;

        private SavingsAccountItem _Saving;
        public SavingsAccountItem Saving
        {
            get => _Saving;
            set
            {
                _Saving = value;
                OnPropertyChanged(nameof(Saving));
            }
        }
        private ObservableCollection<SavingTransactionItem> _SavingHistory;
        public ObservableCollection<SavingTransactionItem> SavingHistory
        {
            get => _SavingHistory;
            set
            {
                _SavingHistory = value;
                OnPropertyChanged(nameof(SavingHistory));
            }
        }

        public SavingsAccountDetailViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // Starts with empty objects so bindings have something to read before Init supplies
            // the real account and history.
            _Saving = new SavingsAccountItem();
            _SavingHistory = new ObservableCollection<SavingTransactionItem>();
        }

        #region Init VM
        public async override Task Init()
        {
        }

        public async override Task Init(SavingsAccountItem parameter)
        {
            // Saving must be set before loading because the request takes its account id from it.
            Saving = parameter;
            await LoadSavingAccounts();
        }
        #endregion

        private async Task LoadSavingAccounts()
        {
            // A call made while another load is running returns at once, with no message and no
            // change to SavingHistory.
            if (IsBusy)
                return;
            IsBusy = true;

            SavingHistoryAppResponse savingsAccountAppResponse = null;

            try
            {
                // Disposing the loading dialog at the end of the using block closes it before the
                // result is examined, so any error message appears after the loader is gone.
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Cuentas de ahorro", new System.Collections.Generic.Dictionary<string, string> {
                            { "Method", "ViewModel.LoadSavingAccounts()"},
                        });

                    var request = new SavingHistoryAppRequest
                    {
                        SAV_SavingAccount_Id = Saving.SAV_SavingsAccount_Id,
                        ShowInformativeTransactions = true
                    };
                    // If this throws, the response stays null and the code after the finally block
                    // sends it to the message branch.
                    savingsAccountAppResponse = await _ApiDataService.GetCustomerSavingHistory(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> {
                            { "Method", "ViewModel.LoadSavingAccounts()"},
                        });
            }
            finally
            {
                IsBusy = false;
            }

            // Success requires a response, a SessionTag and IsSuccessFull all present; anything
            // else, including a caught exception, goes to ShowMessageAsync with a SessionTag that
            // may be null.
            if (savingsAccountAppResponse?.SessionTag?.IsSuccessFull == true)
            {
                SavingHistory = new ObservableCollection<SavingTransactionItem>(savingsAccountAppResponse.SavingHistory);
            }
            else
            {
                await ShowMessageAsync(savingsAccountAppResponse?.SessionTag);
            }
        }

    }
}
