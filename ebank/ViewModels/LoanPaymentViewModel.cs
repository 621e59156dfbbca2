/*
 * Backs a loan payment screen. The constructor starts loading the customer's payment periodicity
 * in the background, and a successful load sets the term-and-installment placeholder from the
 * periodicity name. Init with no argument requests the loan type list through LoanOperationAction,
 * and Init with a LoanOperationItem only stores it in Loan. LoanOperationAction is the shared path
 * for loan actions: it guards on IsBusy, shows a loading dialog around the API call and reports a
 * failed or missing response through ShowMessageAsync.
 */
using System;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class LoanPaymentViewModel : BaseViewModel<LoanOperationItem>
    {

        private LoanOperationItem _Loan;

        private string _TermPeriodicityPlaceHolder;

        public LoanOperationItem Loan
        {
            get => _Loan;
            set
            {
                _Loan = value;
                OnPropertyChanged(nameof(Loan));
            }
        }
        public string TermPeriodicityPlaceHolder
        {
            get => _TermPeriodicityPlaceHolder;
            set
            {
                _TermPeriodicityPlaceHolder = value;
                OnPropertyChanged(nameof(TermPeriodicityPlaceHolder));
            }
        }

        private readonly IApiDataService _ApiDataService;

        public ICommand ValidateSelectedPaymentModeCommand => new Command(() => { });
        public LoanPaymentViewModel(INavService navService,
                                     IApiDataService apiDataService,
                                     IAnalyticsService analyticsService,
                                     IUserDialogs dialogs,
                                     IPathService dbPathService,
                                     AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            // Periodicity starts as an empty response so bindings have an object to read before
            // the background load ends. It is replaced only when the service reports success.
            Periodicity = new CustomerPeriodicityAppResponse();

            // The load runs through Task.Run without being awaited, so the constructor returns at
            // once and LoadPeriodicity runs alongside Init.
            Task.Run(async () => await LoadPeriodicity());
        }

        private ObservableCollection<LoanType> _LoanTypes;


        public ObservableCollection<LoanType> LoanTypes
        {
            get => _LoanTypes;
            set
            {
                _LoanTypes = value;
                OnPropertyChanged(nameof(LoanTypes));
            }
        }





        public CustomerPeriodicityAppResponse Periodicity { set; get; }

        private async Task CalculateLoanTapCommandAsync()
        {
            await LoanOperationAction(LoanAction.GetLoanOperationSimulation);
        }




        public override async Task Init()
        {
            await LoanOperationAction(LoanAction.GetLoanTypeList);
        }

        private async Task LoadPeriodicity()
        {
            CustomerPeriodicityAppResponse response = null;
            try
            {
                AnalyticsService.TrackEvent("Cargando Periodicidad",
                                  new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });

                BaseRequest request = new BaseRequest();

                response = await _ApiDataService.GetCustomerPeriodicity(request);
                if (response.SessionTag.IsSuccessFull)
                {
                    Periodicity = response;
                }
            }
            catch (Exception ex)
            {
                // Errors here are tracked but not shown to the user. When the call throws,
                // response stays null and the placeholder step below is skipped.
                AnalyticsService.TrackError(ex,
                                   new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });

            }
            // This runs after the try/catch, so it works the same whether or not the call threw.
            // For example, a periodicity named Mensual gives Plazo y Cuota Mensual.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                TermPeriodicityPlaceHolder = "Plazo y Cuota " + Periodicity.Periodicity_Name;
            }
        }

        private async Task LoanOperationAction(LoanAction loanAction)
        {
            // An action requested while another is still running is dropped without any message.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            LoansAppResponse response = null;
            try
            {
                // Disposing the loading dialog at the end of the using block hides it whether the
                // call completes or throws.
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Ejecutando Acción",
                                                new Dictionary<string, string> { { "Method", "ViewModel.LoanOperationAction()" + loanAction.ToString() } });

                    LoanTransactionAppRequest loanTransactionAppRequest = new LoanTransactionAppRequest
                    {
                        Action = loanAction
                    };
                    // Only the action kind is sent. The returned LoansAppResponse is checked for
                    // success below, but its contents are not kept on this view model.
                    response = await _ApiDataService.LoanOperationActions(loanTransactionAppRequest);
                }
            }
            catch (Exception ex)
            {
                // Log Event
                AnalyticsService.TrackError(ex,
                                       new Dictionary<string, string> { { "Method", "ViewModel.LoanOperationAction()" + loanAction.ToString() } });
            }
            finally
            {
                IsBusy = false;
            }
            // A null response means the call threw or returned nothing, and ShowMessageAsync then
            // receives a null session tag.
            if (response == null || !response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }

        public override async Task Init(LoanOperationItem parameter)
        {
            Loan = parameter;
        }
    }
}
