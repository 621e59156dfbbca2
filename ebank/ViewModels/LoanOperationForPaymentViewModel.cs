/*
 * Lists the customer's loan operations that can be paid, fetched with the
 * GetLoanOperationListForPayment action, and opens the payment screen for a tapped one. Init
 * starts the load. LoanTapCommand hands the tapped LoanOperationItem to the navigation service as
 * the parameter for LoanPaymentViewModel.
 */
using ebank.Services;
using Acr.UserDialogs;
using Xamarin.Forms;
using ebank.DataBase;
using System.Collections.Generic;
using System;
using ebank.Models.Base;
using ebank.Models.Request;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ebank.Models.Response;

namespace ebank.ViewModels
{
    public class LoanOperationForPaymentViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<LoanOperationItem> _Loans;

        public LoanOperationForPaymentViewModel(INavService navService, IApiDataService apiDataService,
                                                  IAnalyticsService analyticsService,
                                                  IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Loans = new ObservableCollection<LoanOperationItem>();

            // The command is typed, so the bound item arrives as the tapped LoanOperationItem.
            LoanTapCommand = new Command<LoanOperationItem>(async (obj) => await LoanTapCommandSelectedAsync(obj));
        }
        public ObservableCollection<LoanOperationItem> Loans
        {
            get { return _Loans; }
            set
            {
                _Loans = value;
                OnPropertyChanged(nameof(Loans));
            }
        }

        public Command LoanTapCommand { get; set; }

        private async Task LoanTapCommandSelectedAsync(LoanOperationItem obj)
        {
            // Navigation is awaited, and this path does not check IsBusy.
            await NavService.NavigateTo<LoanPaymentViewModel, LoanOperationItem >(obj);
        }

        public override async Task Init()
        {
            await LoadLoanOperationsAsync();
        }

        private async Task LoadLoanOperationsAsync()
        {
            // A reload requested while one is running returns at once.
            if (IsBusy)
                return;

            IsBusy = true;
            // The list is emptied before the request, so it stays empty if the request fails.
            _Loans.Clear();

            LoansAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Operaciones para pago con ahorros", new Dictionary<string, string> { { "Method", "ViewModel.LoadLoanOperationsAsync()" } });

                    var request = new LoanTransactionAppRequest
                    {
                        Action = LoanAction.GetLoanOperationListForPayment
                    };
                    response = await _ApiDataService.LoanOperationActions(request);
                }

                // This check is inside the try. A null response therefore raises an exception that
                // is tracked, and only a response whose session tag reports failure reaches
                // ShowMessageAsync.
                if (response.SessionTag.IsSuccessFull)
                    Loans = new ObservableCollection<LoanOperationItem>(response.Loans);
                else
                    await ShowMessageAsync(response?.SessionTag, false);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadLoanOperationsAsync()" } });
            }
            finally
            {
                // IsBusy is reset in finally so that later loads are not blocked after an error.
                IsBusy = false;
            }
        }
    }
}
