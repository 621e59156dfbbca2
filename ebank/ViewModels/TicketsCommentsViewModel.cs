/*
 * Shows the comment history of one customer-service ticket and lets the user add comments.
 * Init(parameter) stores the ticket and loads its history. LoadTicketsCommentAsync appends only
 * entries not already listed and gives each one a file URL. CreateCommentAsync posts OutGoingText
 * for the same ticket; on success it clears the text and reloads, so the new comment appears
 * without rebuilding the list.
 */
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
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class TicketsCommentsViewModel : BaseViewModel<CustomerServiceTicketItem>
    {
        private readonly IApiDataService _ApiDataService;

        #region Propiedades
        private string _OutGoingText;
        private CustomerServiceTicketItem _Ticket;
        /// <summary>
        /// Transactions is only appended to, never cleared, so earlier entries stay across reloads.
        /// </summary>
        private ObservableCollection<CustomerServiceTicketTH> _Transactions;
        #endregion

        public TicketsCommentsViewModel(
            INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs, IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            this._ApiDataService = apiDataService;
            this._Transactions = new ObservableCollection<CustomerServiceTicketTH>();

            TicketCommentCommand = new Command(async () => await CreateCommentAsync());
        }

        public ObservableCollection<CustomerServiceTicketTH> Transactions { get { return _Transactions; } set { _Transactions = value; OnPropertyChanged("Transactions"); } }
        public string OutGoingText { get { return _OutGoingText; } set { _OutGoingText = value; OnPropertyChanged("OutGoingText"); } }
        public CustomerServiceTicketItem Ticket { get { return _Ticket; } set { _Ticket = value; OnPropertyChanged("Ticket"); } }

        public ICommand TicketCommentCommand { get; set; }

        #region Metodos
        private async Task CreateCommentAsync()
        {
            if (this.IsBusy) return;
            this.IsBusy = true;

            CustomerServiceTicketAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Creando Comentario..."))
                {
                    AnalyticsService.TrackEvent("Creando Comentario a Servicio al Cliente", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.CreateCommentAsync()" }
                    });

                    // Ticket must already be set by Init(parameter). A null ticket or id throws
                    // inside the try, is logged, and ends on the error message below.
                    var cstr_rqst = new CustomerServiceTicketAppRequest()
                    {
                        CSRV_ServiceTicket_Id = Ticket.CSRV_ServiceTicket_Id.Value,
                        ServiceTicketComment = this.OutGoingText
                    };

                    response = await this._ApiDataService.AddCustomerServiceTickerComment(cstr_rqst);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.CreateCommentAsync()" }
                });
            }
            finally
            {
                this.IsBusy = false;
            }
            // IsBusy was reset in the finally block above, so the reload's own busy guard lets it
            // run.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                // The text is cleared only on success, so a failed post leaves the comment in
                // place for another try.
                this.OutGoingText = string.Empty;
                await this.LoadTicketsCommentAsync();
            }
            else
            {
                await this.ShowMessageAsync(response?.SessionTag, true);
            }
        }
        public override async Task Init(CustomerServiceTicketItem parameter)
        {
            // Sets the field directly, so no change notification is raised for Ticket here.
            this._Ticket = parameter;
            await this.LoadTicketsCommentAsync();
        }
        private async Task LoadTicketsCommentAsync()
        {
            if (this.IsBusy) return;
            this.IsBusy = true;

            CustomerServiceTicketAppResponse response = null;
            // Built before the try block, so an exception here is not handled by the catch below.
            // Its SessionTag also supplies the version id used in the file URLs.
            CustomerServiceTicketAppRequest request = new CustomerServiceTicketAppRequest()
            {
                CSRV_ServiceTicket_Id = Ticket.CSRV_ServiceTicket_Id.Value
            };

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Historial", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.LoadTicketsCommentAsync()" }
                    });
                    response = await this._ApiDataService.GetCustomerServiceTicketComments(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadTicketsCommentAsync()" }
                });
            }
            finally
            {
                this.IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                foreach (var vloItem in response.ServiceTicketTH)
                {
                    // Entries are matched by CSRV_ServiceTicketTH_Id. For example, with 5 and 6
                    // already listed and a response of 5, 6 and 7, only 7 is added.
                    if (!this.Transactions.Any(x => x.CSRV_ServiceTicketTH_Id == vloItem.CSRV_ServiceTicketTH_Id))
                    {
                        // The URL is the base URI combined with "api/CustomerService/GetFile",
                        // followed by "/{AppVersionID}/{entry id}" from this request's SessionTag.
                        // With AppVersionID 3 and entry 42 it ends in "GetFile/3/42".
                        var vloUri = new Uri(_ApiDataService.BaseUri, "api/CustomerService/GetFile");
                        vloItem.Url = vloUri.ToString() + string.Format("/{0}/{1}", request.SessionTag.AppVersionID, vloItem.CSRV_ServiceTicketTH_Id);

                        Transactions.Add(vloItem);
                    }
                }
            }
            else
            {
                await this.ShowMessageAsync(response?.SessionTag, true);
            }
        }

        #endregion

        /// <summary>
        /// The parameterless Init does nothing; loading happens only through Init(parameter).
        /// </summary>
        public override async Task Init()
        {

        }
    }
}
