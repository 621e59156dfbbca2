/*
 * Shows the amounts the customer can still borrow for each loan type and turns a tapped amount
 * into a loan application. Init loads the available amounts first and then the customer's
 * periodicity. Both loads share IsBusy; because they are awaited in order, the second starts after
 * the first has reset it. A tap sends a create-application request and, if the server returns a
 * successful response, navigates to LoanaApplicationRequestViewModel with that response.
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
    public class LoanaAvailableAmountsViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<LoanaAvailableAmounts> _LoanaAvailableAmounts;
        public ObservableCollection<LoanaAvailableAmounts> LoanaAvailableAmounts
        {
            get { return _LoanaAvailableAmounts; }
            set
            {
                _LoanaAvailableAmounts = value;
                OnPropertyChanged(nameof(LoanaAvailableAmounts));
            }
        }
        /// <summary>
        /// Set only by LoadPeriodicity on a successful response, so it is null until then.
        /// CreateLoanApplicationRequest reads it.
        /// </summary>
        public CustomerPeriodicityAppResponse Periodicity { get; set; }

        public Command CreateLoanaOperationTapCommand { get; set; }

        public LoanaAvailableAmountsViewModel(INavService navService, IApiDataService apiDataService,
                                                     IAnalyticsService analyticsService,
                                                     IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _LoanaAvailableAmounts = new ObservableCollection<LoanaAvailableAmounts>();
            // Each tap goes through CreateLoanApplicationRequest, whose IsBusy check ignores taps
            // while another request is running.
            CreateLoanaOperationTapCommand = new Command<LoanaAvailableAmounts>(async (obj) => await CreateLoanaOperationTapCommandSelectedAsync(obj));
        }

        private async Task CreateLoanaOperationTapCommandSelectedAsync(LoanaAvailableAmounts obj)
        {
            var result = await CreateLoanApplicationRequest(obj);
            // null covers three cases: a busy view model, a thrown exception and an unsuccessful
            // response. The last two have already shown a message.
            if (result == null)
                return;
            await NavService.NavigateTo<LoanaApplicationRequestViewModel, Models.Response.CreateLoanApplicationAppResponse>(result);
        }

        public override async Task Init()
        {
            await LoadLoanaAvailableAmounts();
            // Periodicity loads after the amounts, so it is not yet available while the list first
            // appears.
            await LoadPeriodicity();
        }

        /// <summary>
        /// Unlike the other loads, this one shows no loading dialog and only tracks failures, with
        /// no message to the user.
        /// </summary>
        private async Task LoadPeriodicity()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            CustomerPeriodicityAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Cargando Periodicidad", new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });

                var request = new BaseRequest();
                response = await _ApiDataService.GetCustomerPeriodicity(request);

                if (response.SessionTag.IsSuccessFull)
                    Periodicity = response;
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task LoadLoanaAvailableAmounts()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The list is cleared before the request, so it stays empty if loading fails.
            _LoanaAvailableAmounts.Clear();

            LoanaAvailableAmountAppResponse LoanaAvailableAmountAppResponse = null;

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Disponibles", new Dictionary<string, string> { { "Method", "ViewModel.LoadLoanaAvailableAmounts()" } });

                    var request = new BaseRequest();
                    LoanaAvailableAmountAppResponse = await _ApiDataService.GetLoanaAvailableAmount(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
            }
            finally
            {
                IsBusy = false;
            }


            // A null response means the call threw, and the user still gets a message with a null
            // session tag.
            if (LoanaAvailableAmountAppResponse == null || !LoanaAvailableAmountAppResponse.SessionTag.IsSuccessFull)
                await ShowMessageAsync(LoanaAvailableAmountAppResponse?.SessionTag, false);

            if (LoanaAvailableAmountAppResponse != null && LoanaAvailableAmountAppResponse.SessionTag.IsSuccessFull)
                LoanaAvailableAmounts = new ObservableCollection<LoanaAvailableAmounts>(LoanaAvailableAmountAppResponse.LoanaAvailableAmounts);
        }
        /// <summary>
        /// Returns null without any message when another request holds IsBusy.
        /// </summary>
        private async Task<CreateLoanApplicationAppResponse> CreateLoanApplicationRequest(LoanaAvailableAmounts loanaAvailableAmounts)
        {
            if (IsBusy)
                return null;

            IsBusy = true;

            CreateLoanApplicationAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Creando Solicitud de Crédito..."))
                {
                    AnalyticsService.TrackEvent("Creando Solicitud de Crédito", new Dictionary<string, string> { { "Method", "ViewModel.CreateLoanApplicationRequest()" } });

                    // The principal is the whole amount available for that loan type. If
                    // Periodicity never loaded, reading its id throws here; the exception is
                    // caught below, so the user gets a failure message and the method returns
                    // null.
                    var request = new CreateLoanApplicationAppRequest
                    {
                        DEDU_Periodicity_Id = Periodicity.DEDU_Periodicity_Id,
                        LOAN_LoanType_Id = loanaAvailableAmounts.LOAN_LoanType_Id,
                        Principal = loanaAvailableAmounts.AmountAvailable
                    };
                    response = await _ApiDataService.CreateLoanaApplication(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.CreateLoanApplicationRequest()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // Success returns the response for navigation. Any other outcome shows the session
            // message and falls through to null.
            if (response == null || !response.SessionTag.IsSuccessFull)
                await ShowMessageAsync(response?.SessionTag, false);

            if (response != null && response.SessionTag.IsSuccessFull)
                return response;

            return null;
        }

    }
}
