/*
 * Lets the user reserve a place on an event item passed in by navigation, or join its waiting list
 * when no places remain. Init(EventItem) stores the item and, based on NumberPlace, shows exactly
 * one of the two actions through isVisibleIA and isVisibleWL. Both actions follow the same path:
 * shared IsBusy guard, confirmation dialog, loading indicator, an API call carrying only the
 * item's BKNG_ServiceTypeAgenda_Id, and an alert built from the response. Errors are logged to
 * analytics without any message to the user.
 */
namespace ebank.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Acr.UserDialogs;
    using Xamarin.Forms;

    using ebank.DataBase;
    using ebank.Models.Base;
    using ebank.Services;
    using ebank.Models.Response;
    using ebank.Models.Request;

    public class AgendaReservationViewModel : BaseViewModel<EventItem>
    {
        public Command InsertAgendaProcessCommand { get; }
        public Command WaitingListProcessCommand { get; }
        public Command BackProcessCommand { get; }

        private readonly IApiDataService _ApiDataService;
        private EventItem _eEventItem;


        /// <summary>
        /// Visibility of the reservation action; true when the item's NumberPlace is not zero.
        /// </summary>
        private bool _isVisibleIA;
        public EventItem eEventItem { get => _eEventItem; set { _eEventItem = value; OnPropertyChanged("eEventItem"); } }
        public bool isVisibleIA { get => _isVisibleIA; set { _isVisibleIA = value; OnPropertyChanged("isVisibleIA"); } }

        /// <summary>
        /// Visibility of the waiting-list action; after Init(EventItem) it is always the opposite
        /// of isVisibleIA.
        /// </summary>
        private bool _isVisibleWL;
        public bool isVisibleWL { get => _isVisibleWL; set { _isVisibleWL = value; OnPropertyChanged("isVisibleWL"); } }

        public AgendaReservationViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _eEventItem = new EventItem();
            // The IsBusy checks inside these methods keep the reserve and waiting-list actions
            // from overlapping.
            InsertAgendaProcessCommand = new Command(async () => await MakeReservationAsync());
            BackProcessCommand = new Command(async () => await BackProcessAsync());
            WaitingListProcessCommand = new Command(async () => await InsertWaitigListAsync());
        }

        /// <summary>
        /// The parameterless overload does nothing; the item and the visibility flags are set only
        /// through Init(EventItem).
        /// </summary>
        public override async Task Init()
        {
        }

        public override async Task Init(EventItem parameter)
        {
            this.eEventItem = parameter;

            // Only an exact zero switches to the waiting list: NumberPlace 0 shows just the
            // waiting-list action, while 3, or any other non-zero value, shows just the
            // reservation action.
            if (parameter.NumberPlace == 0)
            {
                this.isVisibleWL = true;
                this.isVisibleIA = false;
            }
            else
            {
                this.isVisibleWL = false;
                this.isVisibleIA = true;
            }
        }

        private async Task MakeReservationAsync()
        {
            // Ignores taps while either action is running, since both share IsBusy.
            if (IsBusy) { return; }

            try
            {
                IsBusy = true;

                AgendaResponse eAgendaResponse = null;

                // Answering NO returns without sending a request, and the finally block clears
                // IsBusy.
                if (await Dialogs.ConfirmAsync("Seguro que desea reservar?", "Reserva", "SI", "NO"))
                {
                    using (Dialogs.Loading("Registrando Reserva..."))
                    {
                        AnalyticsService.TrackEvent("Registrando Reserva de cita", new Dictionary<string, string>
                        {
                            { "Method", $"{this.GetType().Name}.{nameof(MakeReservationAsync)}()"}
                        });

                        AgendaCustomerRequest eAgendaRequest = new AgendaCustomerRequest();
                        // The request carries only the agenda slot id; the other
                        // AgendaCustomerRequest fields keep their defaults.
                        eAgendaRequest.BKNG_ServiceTypeAgenda_Id = this.eEventItem.BKNG_ServiceTypeAgenda_Id;

                        eAgendaResponse = await _ApiDataService.InsertCustomerOnAgenda(eAgendaRequest);

                        // Success needs both a successful session tag and updatedCustomer true;
                        // otherwise the server's message is shown. The visibility flags are left
                        // unchanged after a reservation.
                        if (eAgendaResponse.SessionTag.IsSuccessFull)
                        {
                            if (eAgendaResponse?.updatedCustomer == true)
                                await Dialogs.AlertAsync("Su campo ha sido reservado.");
                            else
                                await Dialogs.AlertAsync(eAgendaResponse.SessionTag.Message);
                        }
                        else
                            await Dialogs.AlertAsync(eAgendaResponse.SessionTag.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged; the using block has already closed the loading indicator and the
                // user gets no alert.
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", $"{this.GetType().Name}.{nameof(MakeReservationAsync)}()"}
                });
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Same flow as MakeReservationAsync, except the request goes to
        /// InsertCustomerOnWaitingList and the success alert reports that the user joined the
        /// waiting list.
        /// </summary>
        private async Task InsertWaitigListAsync()
        {
            if (IsBusy) { return; }

            try
            {
                IsBusy = true;

                AgendaResponse eAgendaResponse = null;

                if (await Dialogs.ConfirmAsync("Seguro que desea registrarse?", "Lista de espera", "SI", "NO"))
                {
                    using (Dialogs.Loading("Registrando Reserva..."))
                    {
                        // The analytics event name is the same as the reservation one; only the
                        // Method property tells the two apart.
                        AnalyticsService.TrackEvent("Registrando Reserva de cita", new Dictionary<string, string>
                        {
                            { "Method", $"{this.GetType().Name}.{nameof(InsertWaitigListAsync)}()"}
                        });

                        AgendaCustomerRequest eAgendaRequest = new AgendaCustomerRequest();
                        eAgendaRequest.BKNG_ServiceTypeAgenda_Id = this.eEventItem.BKNG_ServiceTypeAgenda_Id;

                        eAgendaResponse = await _ApiDataService.InsertCustomerOnWaitingList(eAgendaRequest);

                        if (eAgendaResponse.SessionTag.IsSuccessFull)
                        {
                            if (eAgendaResponse?.updatedCustomer == true)
                                await Dialogs.AlertAsync("Se ha incluido a lista de espera.");
                            else
                                await Dialogs.AlertAsync(eAgendaResponse.SessionTag.Message);
                        }
                        else
                            await Dialogs.AlertAsync(eAgendaResponse.SessionTag.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", $"{this.GetType().Name}.{nameof(InsertWaitigListAsync)}()"}
                });
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Navigates back with no IsBusy check, so it also runs while an action is in progress.
        /// </summary>
        private async Task BackProcessAsync()
        {
            await NavService.GoBack();
        }
    }
}
