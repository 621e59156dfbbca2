/*
 * Shows one B2B customer transaction and lets the user approve or reject its authorization
 * request. Navigation passes the transaction into Init(parameter), which stores it and calls
 * LoadTransactionDetail to fetch the full record by id. When the authorization request is of type
 * "CU" and in status "PEN", the approve and reject buttons are enabled and an action sheet offers
 * the same two choices. Both choices go through ApproveTapCommandAsync or RejectTapCommandAsync,
 * which send the transaction id and authorization request id to the server. All server calls share
 * one IsBusy guard, and all of them report their outcome through ShowMessageAsync.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ebank.Services;
using ebank.Models.Base;
using System.Collections.Generic;
using System.Linq;
using ebank.DataBase;

namespace ebank.ViewModels
{
    /// <summary>
    /// The generic base supplies Init(ECommerceCustomerTransaction), which is the entry point used
    /// when navigating here.
    /// </summary>
    public class ECommerceTransactionDetailViewModel : BaseViewModel<ECommerceCustomerTransaction>
    {
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Stays false until LoadTransactionDetail finds a pending "CU" authorization request.
        /// </summary>
        private bool _TransactionsButtonAllowed;
        private ECommerceCustomerTransactionAuthorization _TransactionAuthorizationRequest;
        private ECommerceCustomerTransaction _Transaction;

        public ICommand ApproveTapCommand { get; set; }
        public ICommand RejectTapCommand { get; set; }
        public bool TransactionsButtonAllowed
        {
            get => _TransactionsButtonAllowed;
            set
            {
                _TransactionsButtonAllowed = value;
                OnPropertyChanged(nameof(TransactionsButtonAllowed));
            }
        }
        public ECommerceCustomerTransactionAuthorization TransactionAuthorizationRequest
        {
            get => _TransactionAuthorizationRequest;
            set
            {
                _TransactionAuthorizationRequest = value;
                OnPropertyChanged(nameof(TransactionAuthorizationRequest));
            }
        }

        /// <summary>
        /// Placeholder objects keep bindings non-null until Init(parameter) supplies the real
        /// transaction.
        /// </summary>
        public ECommerceTransactionDetailViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Transaction = new ECommerceCustomerTransaction();
            ApproveTapCommand = new Command(async () => await ApproveTapCommandAsync());
            RejectTapCommand = new Command(async () => await RejectTapCommandAsync());
            _TransactionsButtonAllowed = false;
            _TransactionAuthorizationRequest = new ECommerceCustomerTransactionAuthorization();
        }

        /// <summary>
        /// Approves the authorization request of the current transaction and then leaves the page
        /// whatever the outcome.
        /// </summary>
        private async Task ApproveTapCommandAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            Models.Response.CustomerTransactionsB2BAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Aprobando Transacción...", null, null, true, null))
                {
                    AnalyticsService.TrackEvent("Aprobando Transacción B2B", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.ApproveTapCommandAsync()" },
                    });
                    var Request = new Models.Request.CustomerTransactionsB2BAppRequest();
                    // Value throws InvalidOperationException when either id is null; the catch
                    // logs it, response stays null, and the failure branch runs.
                    Request.B2BC_CustomerTransaction_Id = _Transaction.B2BC_CustomerTransaction_Id.Value;
                    Request.StatusType = "ALL";
                    Request.B2BC_CustomerTransactionAuthorizationRequest_Id = _Transaction.B2BC_CustomerTransactionAuthorizationRequest_Id.Value;
                    response = await _ApiDataService.AuthorizeB2BCustomerTransactions(Request);
                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.ApproveTapCommandAsync()" },
                });
            }
            finally
            {
                IsBusy = false;
            }

            // ShowMessageAsync is called with true on success and false otherwise, and both
            // branches then go back.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag, true);
                await NavService.GoBack();
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag, false);
                await NavService.GoBack();
            }
        }

        /// <summary>
        /// Sends the same request as approval to the reject endpoint.
        /// </summary>
        private async Task RejectTapCommandAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            Models.Response.CustomerTransactionsB2BAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Denegando Transacción...", null, null, true, null))
                {
                    AnalyticsService.TrackEvent("Denegando Transacción B2B", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.RejectTapCommandAsync()" },
                    });
                    var Request = new Models.Request.CustomerTransactionsB2BAppRequest();
                    Request.B2BC_CustomerTransaction_Id = _Transaction.B2BC_CustomerTransaction_Id.Value;
                    Request.StatusType = "ALL";
                    Request.B2BC_CustomerTransactionAuthorizationRequest_Id = _Transaction.B2BC_CustomerTransactionAuthorizationRequest_Id.Value;
                    response = await _ApiDataService.RejectB2BCustomerTransactions(Request);
                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.RejectTapCommandAsync()" },
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                await ShowMessageAsync(response?.SessionTag, true);
                await NavService.GoBack();
            }
            else
            {
                // On failure the page stays open, unlike approval, so the user can try again.
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }
        public ECommerceCustomerTransaction Transaction
        {
            get
            {
                return _Transaction;
            }

            set
            {
                _Transaction = value;
                OnPropertyChanged(nameof(Transaction));
            }
        }

        /// <summary>
        /// Does nothing: data loads only through Init(parameter).
        /// </summary>
        public override async Task Init()
        {
        }

        /// <summary>
        /// Fetches the full record for the current transaction id and decides whether to offer
        /// approval.
        /// </summary>
        private async Task LoadTransactionDetail()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            Models.Response.CustomerTransactionsB2BAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando Detalle...", null, null, true, null))
                {
                    AnalyticsService.TrackEvent("Cargando Detalle", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.LoadTransactionDetail()" },
                    });
                    var Request = new Models.Request.CustomerTransactionsB2BAppRequest();
                    // Only the transaction id and "ALL" are sent here; the authorization request
                    // id is left unset.
                    Request.B2BC_CustomerTransaction_Id = _Transaction.B2BC_CustomerTransaction_Id.Value;
                    Request.StatusType = "ALL";
                    response = await _ApiDataService.GetB2BCustomerTransactions(Request);
                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadB2BTransactions()" },
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                // The first returned transaction replaces the current one; an empty result keeps
                // the transaction passed in.
                Transaction = response.Transactions.FirstOrDefault() ?? _Transaction;
                // When the server sends no authorization request, the constructor's empty
                // placeholder remains bound.
                if (Transaction.TransactionAuthorizationRequest != null)
                {
                    TransactionAuthorizationRequest = Transaction.TransactionAuthorizationRequest;
                }
                // Approval is offered only when the request type is "CU" and the status is "PEN";
                // any other combination leaves the buttons disabled.
                if (Transaction.TransactionAuthorizationRequest != null &&
                    Transaction.TransactionAuthorizationRequest.CustomerTransactionAuthorizationRequest_Type == "CU" &&
                    Transaction.TransactionAuthorizationRequest.CustomerTransactionAuthorizationRequest_Status == "PEN")
                {
                    TransactionsButtonAllowed = true;

                    // Choosing the "Revisar" cancel button returns text that matches neither
                    // branch, so the user stays on the page with the buttons enabled.
                    var SheetResponse = await Dialogs.ActionSheetAsync("Desea autorizar la transacción?", "Revisar", null, null, new string[] { "Aprobar", "Rechazar" });
                    if (SheetResponse == "Aprobar")
                    {
                        // IsBusy was already cleared in the finally block, so the command's own
                        // guard does not block it. Execute starts the command without awaiting it.
                        ApproveTapCommand.Execute(null);
                    }
                    if (SheetResponse == "Rechazar")
                    {
                        RejectTapCommand.Execute(null);
                    }
                }
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }

        public override async Task Init(ECommerceCustomerTransaction parameter)
        {
            // The backing field is set without PropertyChanged; LoadTransactionDetail then assigns
            // Transaction through the property.
            _Transaction = parameter;

            await LoadTransactionDetail();
        }
    }
}
