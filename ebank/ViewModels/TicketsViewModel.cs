/*
 * Shows the user's customer service tickets, filtered to open or closed ones. Init and every
 * assignment to ShowAll call LoadTickets, which fetches all tickets from the API service and
 * rebuilds TicketsHistory with the subset that matches the current ShowAll value. Tapping a ticket
 * passes it to the comments page.
 */
using ebank.Models.Base;
using ebank.Models.Request;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class TicketsViewModel : BaseViewModel
    {
        #region Fields

        private readonly Services.IApiDataService _ApiDataService;
        private bool _ShowAll;
        private string _ShowMessage;
        private ObservableCollection<CustomerServiceTicketItem> _TicketsHistory;

        #endregion Fields

        #region Constructors

        public TicketsViewModel(
            Services.INavService navService,
            Services.IApiDataService apiDataService,
            Services.IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs,
            DataBase.IPathService dbPathService,
            AppData data)
            : base(
                  navService,
                  analyticsService,
                  dialogs,
                  dbPathService,
                  data)
        {
            _ApiDataService = apiDataService;
            _TicketsHistory = new ObservableCollection<CustomerServiceTicketItem>();
            // Starts on open tickets; _ShowMessage below is set to the matching caption because
            // the ShowAll setter does not run here.
            _ShowAll = false;
            _ShowMessage = "Tickets Abiertos";
            TicketTapCommand = new Command<CustomerServiceTicketItem>(async (obj) => await TicketTapCommandSelectedAsync(obj));
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection<CustomerServiceTicketItem> TicketsHistory
        {
            get
            {
                return _TicketsHistory;
            }

            set
            {
                _TicketsHistory = value;
                OnPropertyChanged(nameof(TicketsHistory));
            }
        }

        public bool ShowAll
        {
            get
            {
                return _ShowAll;
            }

            set
            {
                // Each assignment, even of the same value, queues a reload on the main thread and
                // updates the caption. The reload is queued rather than awaited, so it reads
                // _ShowAll after this setter has finished. If a load is already running, IsBusy
                // makes the queued one return without refiltering.
                _ShowAll = value;

                //Se realiza una consulta en background
                Device.BeginInvokeOnMainThread(async () => await LoadTickets());

                if (!ShowAll)
                    ShowMessage = "Tickets Abiertos";
                else
                    ShowMessage = "Ticketes Cerrados";

                OnPropertyChanged(nameof(ShowAll));
            }
        }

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

        public ICommand TicketTapCommand { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sends the tapped ticket as the navigation parameter of the comments page.
        /// </summary>
        private async Task TicketTapCommandSelectedAsync(CustomerServiceTicketItem obj)
        {
            await NavService.NavigateTo<TicketsCommentsViewModel, CustomerServiceTicketItem>(obj);
        }

        public override async Task Init()
        {
            await LoadTickets();
        }

        private async Task LoadTickets()
        {
            // Returns at once while another load is in progress.
            if (IsBusy) return;

            IsBusy = true;
            Models.Response.CustomerServiceTicketAppResponse response = null;

            try
            {
                // The loading dialog is disposed when this using block ends, before the list is
                // rebuilt or an error message is shown.
                using (Dialogs.Loading("Cargando...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Cargando Tiquetes", new Dictionary<string, string> { { "Method", "ViewModel.LoadTickets()" } });

                    var request = new BaseRequest();

                    response = await _ApiDataService.GetCustomerServiceTickets(request);
                }
            }
            catch (Exception ex)
            {
                // Errors are only tracked here; response then stays null and the else branch below
                // runs with a null SessionTag.
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadTickets()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // Filtering runs in the app over the full response: ShowAll true keeps only "FIN",
            // false keeps "PEN" and "PRC", so tickets with any other status appear in neither
            // view.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                if (ShowAll)
                    TicketsHistory = new ObservableCollection<CustomerServiceTicketItem>(response.CustomerServiceTickets.Where(x => x.ServiceTicket_AttentionStatus == "FIN")); //Terminados
                else
                    TicketsHistory = new ObservableCollection<CustomerServiceTicketItem>(response.CustomerServiceTickets.Where(x => x.ServiceTicket_AttentionStatus == "PEN" || x.ServiceTicket_AttentionStatus == "PRC")); //Pendientes o Proceso
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag, false);
            }
        }

        #endregion Methods
    }
}
