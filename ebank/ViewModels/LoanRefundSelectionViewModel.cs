/*
 * Lets the user choose which existing operations of a loan application to refinance or
 * consolidate, in a modal. Init with a LoanRefundSelectionBase fills the bound LoanRefundList and
 * keeps the full list in _OriginalList. Search rebuilds only the displayed collection, and both
 * lists hold the same item objects, so check marks survive filtering. On update, the checked items
 * are sent to the API with the application id. On success, the whole list goes back to the
 * previous modal's LoanaApplicationRequestViewModel through MessagingCenter and the modal closes;
 * cancel just closes it.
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
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class LoanRefundSelectionViewModel : BaseViewModel<LoanRefundSelectionBase>
    {
        private readonly IApiDataService _ApiDataService;
       
        public Command SearchCommand { get; set; }
 
        /// <summary>
        /// This is set from the parameter in Init and sent as LOANA_LoanApplication_Id in the
        /// update request.
        /// </summary>
        public long LOANA_LoanApplicationId { get; set; }

        private ObservableCollection<LoanPaymentInformationItem> _LoanRefundList;
        public ObservableCollection<LoanPaymentInformationItem> LoanRefundList
        {
            get => _LoanRefundList;
            set
            {
                _LoanRefundList = value;
                OnPropertyChanged(nameof(LoanRefundList));
            }
        }

        public Command UpdateCommand { get; set; }
        public Command CancelCommand { get; set; }

        private List<LoanPaymentInformationItem> _OriginalList;

        // every operation of the selection, those the search hides too
        private List<LoanPaymentInformationItem> AllOperations => _OriginalList ?? LoanRefundList.ToList();

        public LoanRefundSelectionViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // The list starts empty so AllOperations has something to copy before Init(parameter)
            // supplies the items.
            _LoanRefundList = new ObservableCollection<LoanPaymentInformationItem>();
            UpdateCommand = new Command(async () => await UpdateCommandAsync());
            SearchCommand = new Command<string>(async (string filter) => await SearchCommandAsync(filter));
            CancelCommand = new Command(async () => await CancelCommandAsync());
        }

        private async Task CancelCommandAsync()
        {
            await NavService.GoBackModal();
        }

        private async Task SearchCommandAsync(string filter)
        {
            // A null filter becomes empty, and Contains with an empty string is true, so clearing
            // the search shows every item again.
            filter = filter ?? string.Empty;
            // Matching is ordinal and case-sensitive over the application id and the loan type
            // name. For example, filter 12 keeps an item with id A123, but filter personal misses
            // a type named Personal.
            var dataFiltered = _OriginalList.Where(x => (x.LoanOperation_AppId.Contains(filter) || x.Loan_LoanType_Name.Contains(filter)));
            // The filtered items are the same objects as in _OriginalList, so an item checked here
            // stays checked in AllOperations after the filter changes.
            LoanRefundList = new ObservableCollection<LoanPaymentInformationItem>(dataFiltered);
        }

        private async Task UpdateCommandAsync()
        {
            // The modal closes only when the update succeeds. After a failure or an empty
            // selection it stays open.
            if (await UpdateLoanaRefundSelection())
            {
                // The message carries every operation, checked or not, as a new collection under
                // the LoanRefundSelection key. It is sent to the previous modal's view model
                // before this modal closes.
                MessagingCenter.Send(NavService.GetPreviousViewModelModal<LoanaApplicationRequestViewModel>(), "LoanRefundSelection", new ObservableCollection<LoanPaymentInformationItem>(AllOperations));
                await NavService.GoBackModal();
            }
        }

        private async Task<bool> UpdateLoanaRefundSelection()
        {
            if (IsBusy)
            {
                return false;
            }
            // The selection check runs before IsBusy is set, so the alert appears without marking
            // the view model busy.
            if(!AllOperations.Any(x=>x.IsChecked))
            {
                await Dialogs.AlertAsync(new AlertConfig
                {
                    Message = "Debe seleccionar una operación marcando el Check. Si no desea refundir/consolidar ninguno presionar botón cancelar",
                    OkText = "Aceptar",
                    Title = "Atención"
                });
                return false;
            }
            IsBusy = true;
            BaseAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Refundiendo Créditos..."))
                {
                    AnalyticsService.TrackEvent("Refundiendo Créditos",
                                         new Dictionary<string, string> { { "Method", "ViewModel.UpdateLoanaRefundSelection()" } });

                    UpdateLoanPaymentAppRequest updateAppRequest = new UpdateLoanPaymentAppRequest
                    {
                        LOANA_LoanApplication_Id = LOANA_LoanApplicationId,
                        LoanPaymentList = new List<LoanPaymentInformationItem>(AllOperations.Where(x=>x.IsChecked))
                    };


                    response = await _ApiDataService.UpdateLoanaRefund(updateAppRequest);

                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex,
                                       new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingAccounts()" } });
            }
            finally
            {
                IsBusy = false;
            }
            // A null response means the call threw and the error was only tracked, so this is
            // where the user is told.
            if (response == null || !response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag);
            }
            // The same success test decides the return value, and that value is what lets
            // UpdateCommandAsync close the modal.
            return response != null && response.SessionTag.IsSuccessFull;
        }

        public override async Task Init()
        {
        }

        public override async Task Init(LoanRefundSelectionBase parameter)
        {
            LoanRefundList = new ObservableCollection<LoanPaymentInformationItem>(parameter.Items);
            // _OriginalList keeps the parameter's own list while LoanRefundList gets a copy, so a
            // search can rebuild the display without losing items.
            _OriginalList = parameter.Items;
            LOANA_LoanApplicationId = parameter.LOANA_LoanApplicationId;
        }
    }
}
