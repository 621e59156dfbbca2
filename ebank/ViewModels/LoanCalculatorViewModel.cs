/*
 * Backs a loan simulation screen: the user picks a loan line, enters a principal and a term
 * counted in payment periods, and the server's payment is turned into a per-period quota.
 * Construction puts a placeholder entry with id 0 in LoanTypes and starts fetching the customer's
 * periodicity in the background. Init then replaces the list with the server's loan types. The
 * list fetch and the simulation both go through LoanOperationAction and share the IsBusy flag, so
 * only one runs at a time. The simulation reads Periodicity to convert between periods and months.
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
using System.Windows.Input;
using ebank.Models.Response;
using ebank.Models;

namespace ebank.ViewModels
{
    public class LoanCalculatorViewModel : BaseViewModel
    {
        private decimal _InterestRate;
        public decimal InterestRate
        {
            get { return _InterestRate; }
            set
            {
                _InterestRate = value;
                OnPropertyChanged(nameof(InterestRate));
            }
        }
        /// <summary>
        /// Runs the simulation through LoanOperationAction, which ignores the tap while another
        /// action holds IsBusy.
        /// </summary>
        public ICommand CalculateLoanTapCommand => new Command(async () => await CalculateLoanTapCommandAsync());
        private DateTime _OperationDate;
        public DateTime OperationDate
        {
            get { return _OperationDate; }
            set
            {
                _OperationDate = value;
                OnPropertyChanged(nameof(OperationDate));
            }
        }
        private decimal _Quota;
        public decimal Quota
        {
            get { return _Quota; }
            set
            {
                _Quota = value;
                OnPropertyChanged(nameof(Quota));
            }
        }
        private decimal _Term;
        public decimal Term
        {
            get { return _Term; }
            set
            {
                _Term = value;
                OnPropertyChanged(nameof(Term));
            }
        }
        private string _TermPeriodicityPlaceHolder;
        public string TermPeriodicityPlaceHolder
        {
            get { return _TermPeriodicityPlaceHolder; }
            set
            {
                _TermPeriodicityPlaceHolder = value;
                OnPropertyChanged(nameof(TermPeriodicityPlaceHolder));
            }
        }
        private decimal _PrincipalAmount;
        public decimal PrincipalAmount
        {
            get { return _PrincipalAmount; }
            set
            {
                _PrincipalAmount = value;
                OnPropertyChanged(nameof(PrincipalAmount));
            }
        }
        private LoanType _LoanTypeSelected;
        public LoanType LoanTypeSelected
        {
            get { return _LoanTypeSelected; }
            set
            {
                _LoanTypeSelected = value;
                OnPropertyChanged(nameof(LoanTypeSelected));
                // Setting the selection also copies its rate into InterestRate, and a null
                // selection gives 0. The constructor writes the backing field directly, so its
                // placeholder never goes through this setter.
                InterestRate = Convert.ToDecimal(value?.InterestRate ?? 0);
            }
        }
        public ICommand ValidateSelectedPaymentModeCommand => new Command(() =>
        {

        });

        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<LoanType> _LoanTypes;

        public LoanCalculatorViewModel(INavService navService, IApiDataService apiDataService,
                                                  IAnalyticsService analyticsService,
                                                  IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _LoanTypes = new ObservableCollection<LoanType>();
            // The placeholder with id 0 means nothing is selected, and LoanOperationAction refuses
            // to simulate while the selection has id 0.
            _LoanTypeSelected = new LoanType { LOAN_LoanType_Id = 0, LoanType_Name = "SELECCIONE LINEA" };
            _LoanTypes.Insert(0, _LoanTypeSelected);
            // An empty periodicity object keeps Periodicity non-null until a successful server
            // response replaces it.
            Periodicity = new CustomerPeriodicityAppResponse();
            // Runs without being awaited and outside the IsBusy guard, so it can overlap Init's
            // loan type request.
            Task.Run(async () => await LoadPeriodicity());
        }
        public ObservableCollection<LoanType> LoanTypes
        {
            get { return _LoanTypes; }
            set
            {
                _LoanTypes = value;
                OnPropertyChanged(nameof(LoanTypes));
            }
        }
        public CustomerPeriodicityAppResponse Periodicity { get; set; }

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
                AnalyticsService.TrackEvent("Cargando Periodicidad", new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });

                var request = new BaseRequest();
                response = await _ApiDataService.GetCustomerPeriodicity(request);

                // Periodicity is replaced only on success, so a failed call leaves the empty
                // object from the constructor in place.
                if (response.SessionTag.IsSuccessFull)
                    Periodicity = response;
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });
            }

            if (response.SessionTag.IsSuccessFull)
                TermPeriodicityPlaceHolder = "Plazo y Cuota " + Periodicity.Periodicity_Name;
        }

        private async Task LoanOperationAction(LoanAction loanAction)
        {
            // IsBusy is shared by both actions, so a second request made while one runs returns at
            // once without any feedback.
            if (IsBusy)
                return;

            IsBusy = true;

            LoansAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Ejecutando Acción", new Dictionary<string, string> { { "Method", "ViewModel.LoanOperationAction()" + loanAction.ToString() } });

                    var request = new LoanTransactionAppRequest();
                    request.Action = loanAction;
                    if (loanAction == LoanAction.GetLoanOperationSimulation)
                    {

                        // Stops before any server call when nothing or the id-0 placeholder is
                        // selected. The return still passes through the finally block.
                        if ((LoanTypeSelected?.LOAN_LoanType_Id ?? 0) == 0)
                        {
                            await Dialogs.AlertAsync("Línea de Crédito Requerida");
                            IsBusy = false;
                            return;
                        }
                        request.DEDU_Periodicity_Id = Periodicity.DEDU_Periodicity_Id;
                        request.LOAN_LoanType_Id = LoanTypeSelected.LOAN_LoanType_Id.Value;
                        // Term is entered in payment periods and turned into months by dividing by
                        // the periodicity's monthly factor: with a factor of 2, a term of 24
                        // becomes 12 months.
                        request.MonthsTerm = (float)Term / Periodicity.Periodicity_MonthlyFactor;
                        request.Principal = PrincipalAmount;
                    }

                    response = await _ApiDataService.LoanOperationActions(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoanOperationAction()" + loanAction.ToString() } });
            }
            finally
            {
                IsBusy = false;
            }

            // A null response means the call threw or returned nothing, and ShowMessageAsync then
            // gets a null session tag.
            if (response == null || !response.SessionTag.IsSuccessFull)
                await ShowMessageAsync(response?.SessionTag, false);

            if (response != null && response.SessionTag.IsSuccessFull)
                switch (loanAction)
                {
                    case LoanAction.GetLoanTypeList:
                        // The server list replaces the whole collection, so the placeholder is
                        // added again at index 0 and selected. This also resets InterestRate
                        // through the LoanTypeSelected setter.
                        LoanTypes = new ObservableCollection<LoanType>(response.LoanTypeList);
                        LoanType auxLoanType = new LoanType { LOAN_LoanType_Id = 0, LoanType_Name = "SELECCIONE LINEA" };
                        LoanTypes.Insert(0, auxLoanType);
                        LoanTypeSelected = LoanTypes[0];
                        break;

                    case LoanAction.GetLoanOperationSimulation:

                        // The monthly payment is divided back into a per-period quota and rounded
                        // to cents with decimal Math.Round's default to-even rule. For example,
                        // 500 with a factor of 2 gives 250.00, and 100.125 gives 100.12.
                        Quota = Math.Round(response.MonthlyPayment / (decimal)Periodicity.Periodicity_MonthlyFactor , 2);
                        break;
                }
        }
    }
}
