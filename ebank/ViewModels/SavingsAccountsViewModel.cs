/*
 * Lists the customer's savings accounts, showing either every account or only those with a
 * balance, and opens the detail screen for a tapped account. LoadSavingAccounts fetches all
 * accounts on each run and applies the filter in the app, based on the ShowAll flag. Changing
 * ShowAll triggers a reload on the main thread and updates the ShowMessage caption. Tapping an
 * account navigates to SavingsAccountDetailViewModel, passing that account as its Init parameter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;

namespace ebank.ViewModels
{
    public class SavingsAccountsViewModel : BaseViewModel
    {
        readonly IApiDataService _ApiDataService;

        private ObservableCollection<SavingsAccountItem> _Savings;
        public ObservableCollection<SavingsAccountItem> Savings
        {
            get => _Savings;
            set
            {
                _Savings = value;
                OnPropertyChanged(nameof(Savings));
            }
        }

        /// <summary>
        /// False by default, so the first load from Init shows only accounts with a balance.
        /// </summary>
        private bool _ShowAll;
        public bool ShowAll
        {
            get => _ShowAll;
            // Writing ShowAll always schedules a reload, even when the value is unchanged. The
            // reload is queued with BeginInvokeOnMainThread rather than awaited, so the caption
            // and property-changed event are raised before the new list arrives.
            set
            {
                _ShowAll = value;
                Device.BeginInvokeOnMainThread(async () => await LoadSavingAccounts());
                if (!ShowAll)
                {
                    ShowMessage = "Mostrando cuentas con Saldo";
                }
                else
                {
                    ShowMessage ="Mostrando Todas las Cuentas";
                }
                OnPropertyChanged(nameof(ShowAll));
            }
        }

        private string _ShowMessage;
        public string ShowMessage
        {
            get => _ShowMessage;
            set
            {
                _ShowMessage = value;
                OnPropertyChanged(nameof(ShowMessage));
            }
        }

        public Command SavingTapCommand { get; set; }

        public SavingsAccountsViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Savings = new ObservableCollection<SavingsAccountItem>();
            // Assigning the backing fields directly keeps the ShowAll setter from starting a load
            // during construction.
            _ShowAll = false;
            _ShowMessage = "Mostrando cuentas con Saldo";
            SavingTapCommand = new Command<SavingsAccountItem>(async (SavingsAccountItem obj) => await SavingTapCommandSelectedAsync(obj));
        }

        private async Task SavingTapCommandSelectedAsync(SavingsAccountItem obj)
        {
            await NavService.NavigateTo<SavingsAccountDetailViewModel, SavingsAccountItem>(obj);
        }
        public async override Task Init()
        {
            await LoadSavingAccounts();
        }

        /// <summary>
        /// The IsBusy check drops a reload asked for while one is running, for example when ShowAll
        /// is toggled quickly.
        /// </summary>
        private async Task LoadSavingAccounts()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // The old list is emptied before the request, so the screen stays empty while the call
            // runs and after a failed response.
            _Savings.Clear();
            SavingsAccountAppResponse savingsAccountAppResponse = null;

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Cuentas de ahorro", new System.Collections.Generic.Dictionary<string, string> {
                            { "Method", "ViewModel.LoadSavingAccounts()"},
                        });
                    // GetCustomerSavings gets an empty BaseRequest; the set of accounts is not
                    // narrowed by any request field.
                    var request = new BaseRequest
                    {
                    };
                    savingsAccountAppResponse = await _ApiDataService.GetCustomerSavings(request);
                    if (savingsAccountAppResponse.SessionTag.IsSuccessFull)
                    {
                        if (_ShowAll)
                        {
                            Savings = new ObservableCollection<SavingsAccountItem>(savingsAccountAppResponse.Savings);
                        }
                        else
                            Savings = new ObservableCollection<SavingsAccountItem>(savingsAccountAppResponse.Savings.Where(x => x.SavingsAccount_CapitalBalance > 0 || x.SavingsAccount_InterestBalance > 0));
                    }
                }
                // Checked outside the using block so the loading dialog closes before an error
                // message is shown.
                if (!savingsAccountAppResponse.SessionTag.IsSuccessFull)
                    await ShowMessageAsync(savingsAccountAppResponse?.SessionTag);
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

        }

    }
}
