/*
 * Lists the customer's loan operations, switching between active and liquidated ones with ShowAll,
 * and opens the detail screen for a tapped operation. Each change of ShowAll queues a reload on
 * the UI thread and updates the status text, and Init does the first load with ShowAll false.
 * Every request sends the current ShowAll value as ShowLiquidatedOperations, and loads share the
 * IsBusy flag.
 */
using ebank.Services;
using Acr.UserDialogs;
using Xamarin.Forms;
using System.Collections.Generic;
using System;
using ebank.Models.Base;
using ebank.Models.Request;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ebank.DataBase;
using ebank.Models.Response;

namespace ebank.ViewModels
{
    public class LoanOperationViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<LoanOperationItem> _Loans;
        public ObservableCollection<LoanOperationItem> Loans
        {
            get { return _Loans; }
            set
            {
                _Loans = value;
                OnPropertyChanged(nameof(Loans));
            }
        }
        private bool _ShowAll;
        public bool ShowAll
        {
            get { return _ShowAll; }
            set
            {
                _ShowAll = value;
                // The reload is queued, not awaited, so it runs after the setter finishes and
                // reads the new ShowAll value. If a load is already running, the IsBusy check
                // makes the queued one return without loading.
                Device.BeginInvokeOnMainThread(async () => await LoadLoanOperationsAsync());
                // false means active operations and true means liquidated ones, matching the flag
                // sent with the request.
                if (!ShowAll)
                    ShowMessage = "Mostrando Créditos Activos";
                else
                    ShowMessage = "Mostrando Créditos Liquidados";
                OnPropertyChanged(nameof(ShowAll));
            }
        }
        private string _ShowMessage;
        public string ShowMessage
        {
            get { return _ShowMessage; }
            set
            {
                _ShowMessage = value;
                OnPropertyChanged(nameof(ShowMessage));
            }
        }
        public LoanOperationViewModel(INavService navService, IApiDataService apiDataService,
                                                  IAnalyticsService analyticsService,
                                                  IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Loans = new ObservableCollection<LoanOperationItem>();
            // The fields are set directly so that construction does not queue the reload that the
            // ShowAll setter triggers.
            _ShowAll = false;
            _ShowMessage = "Mostrando Créditos Activos";
            LoanTapCommand = new Command<LoanOperationItem>(async (obj) => await LoanTapCommandSelectedAsync(obj));
        }

        public Command LoanTapCommand { get; set; }

        private async Task LoanTapCommandSelectedAsync(LoanOperationItem obj)
        {
            // The tapped item goes to the navigation service as the parameter for
            // LoanOperationDetailViewModel, whose Init(LoanOperationItem) takes a
            // LoanOperationItem.
            await NavService.NavigateTo<LoanOperationDetailViewModel, LoanOperationItem>(obj);
        }

        public override async Task Init()
        {
            await LoadLoanOperationsAsync();
        }

        private async Task LoadLoanOperationsAsync()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The list is emptied before the request, so a failed load leaves it empty rather than
            // showing the previous filter's results.
            _Loans.Clear();

            LoansAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Operaciones", new Dictionary<string, string> { { "Method", "ViewModel.LoadLoanOperationsAsync()" } });

                    var request = new LoanOperationsAppRequest();
                    request.ShowLiquidatedOperations = ShowAll;
                    response = await _ApiDataService.GetLoanOperations(request);
                }               

                // This check is inside the try. A null response raises an exception that is
                // tracked, and a message appears only when the session tag reports failure.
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
                IsBusy = false;
            }
        }
    }
}
