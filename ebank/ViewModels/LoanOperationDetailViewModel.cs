/*
 * Shows one loan operation and its transaction history. The operation arrives through
 * Init(LoanOperationItem), which stores it in Loan and then requests the history for its id; the
 * parameterless Init does nothing. The history replaces LoanHistory only on a successful response,
 * and otherwise the session message is shown.
 */
using ebank.Services;
using Acr.UserDialogs;
using ebank.DataBase;
using System.Collections.Generic;
using System;
using ebank.Models.Base;
using ebank.Models.Request;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ebank.Models.Response;
using System.Linq;

namespace ebank.ViewModels
{
    public class LoanOperationDetailViewModel : BaseViewModel<LoanOperationItem>
    {
        private readonly IApiDataService _ApiDataService;
        private LoanOperationItem _Loan;
        public LoanOperationItem Loan
        {
            get { return _Loan; }
            set
            {
                _Loan = value;
                OnPropertyChanged(nameof(Loan));
            }
        }
        private ObservableCollection<LoanOperationTransactionItem> _LoanHistory;
        public ObservableCollection<LoanOperationTransactionItem> LoanHistory
        {
            get { return _LoanHistory; }
            set
            {
                _LoanHistory = value;
                OnPropertyChanged(nameof(LoanHistory));
            }
        }
        public LoanOperationDetailViewModel(INavService navService, IApiDataService apiDataService,
                                            IAnalyticsService analyticsService,
                                                  IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // Empty defaults keep the bindings non-null until Init supplies the real operation.
            _Loan = new LoanOperationItem();
            _LoanHistory = new ObservableCollection<LoanOperationTransactionItem>();
        }

        public override async Task Init()
        {
            
        }

        public override async Task Init(LoanOperationItem parameter)
        {
            // Loan must be set before the load, because the request reads its id.
            Loan = parameter;
            await LoadLoanTransactionsAsync();
        }

        private async Task LoadLoanTransactionsAsync()
        {
            // Returns at once if a load is already running, leaving the current history as it is.
            if (IsBusy)
                return;

            IsBusy = true;

            LoanTransactionAppResponse loanResponse = null;

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando transacciones de credito", new Dictionary<string, string> { { "Method", "ViewModel.LoadLoanTransactionsAsync()" } });

                    var request = new LoanTransactionAppRequest();
                    // Value throws when the operation has no id. The exception is caught and
                    // tracked below, which leaves loanResponse null.
                    request.LOAN_LoanOperation_Id = Loan.LOAN_LoanOperation_Id.Value;

                    loanResponse = await _ApiDataService.GetLoanOperationHistory(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadLoanTransactionsAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // Transactions are shown highest transaction number first, so numbers 1, 3, 2 appear
            // as 3, 2, 1. On any failure, including an exception, the old history stays and
            // ShowMessageAsync gets the tag, or null if there was no response.
            if (loanResponse != null && loanResponse.SessionTag.IsSuccessFull)
                LoanHistory = new ObservableCollection<LoanOperationTransactionItem>(loanResponse.LoanTransactions.OrderByDescending(x => x.LoanOperationTH_TransactionNumber));
            else
                await ShowMessageAsync(loanResponse?.SessionTag, false);
        }
    }
}
