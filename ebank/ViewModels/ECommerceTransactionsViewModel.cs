/*
 * Lists B2B customer transactions, either only those pending the customer's authorization or all
 * of them, and opens the detail page for a tapped one. Init(string) chooses the mode and loads.
 * ShowAll toggles the mode and reloads through RefreshCommand. IsGoingBack, which is set before
 * navigating to the detail, makes the parameterless Init reload on return, so approvals or
 * rejections made there show up.
 */
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ebank.Models.Base;
using System.Collections.ObjectModel;
using ebank.DataBase;
using System.Collections.Generic;
using Xamarin.Essentials;
using System;

namespace ebank.ViewModels
{
    public class ECommerceTransactionsViewModel : BaseViewModel<string>
    {
        /// <summary>
        /// Set when a transaction is opened, and cleared by the next parameterless Init.
        /// </summary>
        public bool IsGoingBack { get; set; }

        /// <summary>
        /// Starts in pending-only mode with the matching header text.
        /// </summary>
        public ECommerceTransactionsViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Transactions = new ObservableCollection<ECommerceCustomerTransaction>();
            _ShowAll = false;
            _ShowMessage = "Pendientes de Autorizar";
            B2BTapCommand = new Command<ECommerceCustomerTransaction>(async (obj) => await B2BTapCommandSelectedAsync(obj));
            RefreshCommand = new Command(async () => await LoadB2BTransactions());
        }

        #region Propiedades
        private readonly Services.IApiDataService _ApiDataService;

        private ObservableCollection<ECommerceCustomerTransaction> _Transactions;

        public ObservableCollection<ECommerceCustomerTransaction> Transactions
        {
            get
            {
                return _Transactions;
            }
            set
            {
                _Transactions = value;
                OnPropertyChanged(nameof(Transactions));
            }
        }
        private bool _ShowAll;

        public bool ShowAll
        {
            get
            {
                return _ShowAll;
            }
            set
            {
                // The field is written before the refresh, so the load started next already reads
                // the new mode.
                _ShowAll = value;
                // Execute starts the load without waiting for it, so the header text below changes
                // while the request is still running.
                RefreshCommand.Execute(null);
                if (!ShowAll)
                {
                    ShowMessage = "Pendientes de Autorizar";
                }
                else
                {
                    ShowMessage = "Todas las Transacciones";
                }
                OnPropertyChanged(nameof(ShowAll));
            }
        }
        private string _ShowMessage;

        public string ShowMessage
        {
            get
            {
                return _ShowMessage;
            }
            set
            {
                _ShowMessage = value;
                OnPropertyChanged(nameof(ShowMessage));
            }
        }
        #endregion Propiedades

        #region Comandos
        public ICommand B2BTapCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        #endregion Comandos

        #region Tareas
        private async Task B2BTapCommandSelectedAsync(ECommerceCustomerTransaction obj)
        {
            // Marks the return trip so Init() reloads the list when this page shows again.
            IsGoingBack = true;
            await NavService.NavigateTo<ECommerceTransactionDetailViewModel, ECommerceCustomerTransaction>(obj);
        }
        #endregion Tareas

        #region Init
        /// <summary>
        /// Init 0
        /// </summary>
        public override async Task Init()
        {
            // Only a return from the detail page triggers a reload; other calls to Init() keep the
            // current list.
            if (IsGoingBack)
            {
                IsGoingBack = false;
                await LoadB2BTransactions();
            }
        }
        #endregion Init

        #region Load
        /// <summary>
        /// Carga de Transacciones B2B
        /// </summary>
        private async Task LoadB2BTransactions()
        {
            // A refresh or toggle during a running load is ignored.
            if (IsBusy)
                return;
            IsBusy = true;

            Models.Response.CustomerTransactionsB2BAppResponse mResponse = null;
            try
            {
                using (Dialogs.Loading("Cargando...", null, null, true, null))
                {
                    AnalyticsService.TrackEvent("Cargando Transacciones", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.LoadB2BTransactions()" },
                    });

                    var Request = new Models.Request.CustomerTransactionsB2BAppRequest();
                    // Pending mode sends RequireAuthorizationByCustomer true with status "PEN";
                    // all mode sends false with "ALL".
                    Request.RequireAuthorizationByCustomer = !ShowAll;
                    Request.StatusType = ShowAll ? "ALL" : "PEN";
                    mResponse = await _ApiDataService.GetB2BCustomerTransactions(Request);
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
                // IsRefreshing is also reset so the base's refresh state ends even when the load
                // failed.
                IsRefreshing = false;
            }

            if (mResponse != null && mResponse.SessionTag.IsSuccessFull)
            {
                // The whole collection is replaced rather than edited, and the setter notifies
                // bound views.
                Transactions = new ObservableCollection<ECommerceCustomerTransaction>(mResponse.Transactions);
            }
            else
            {
                await ShowMessageAsync(mResponse?.SessionTag, false);
            }
        }

        /// <summary>
        /// Init 1
        /// </summary>
        /// <param name="parameter">Estado</param>
        public override async Task Init(string parameter)
        {
            // Any value other than "PEN", including null, selects all transactions. The backing
            // field is written directly so the ShowAll setter does not start a second load.
            if (parameter == "PEN")
            {
                _ShowAll = false;
            }
            else
            {
                _ShowAll = true;
            }
            await LoadB2BTransactions();
        }
        #endregion Load
    }
}
