/*
 * Lets the user cancel a booking for an event item passed in by navigation, choosing a reason from
 * a list fetched from the API. Init(EventItem) stores the item, enables the cancel action through
 * IsEnabledCR and loads the reasons, preselecting the first one. The cancel command asks for
 * confirmation and sends the item's agenda id and the selected reason id to
 * UpdateCustomerOnAgenda. It disables the action once the server reports the customer updated.
 * Both operations share the IsBusy flag, so a tap that arrives while one is running returns
 * without doing anything.
 */
namespace ebank.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Collections.ObjectModel;

    using Acr.UserDialogs;
    using Xamarin.Forms;

    using ebank.DataBase;
    using ebank.Models.Base;
    using ebank.Services;
    using ebank.Models.Response;
    using ebank.Models.Request;

    public class AgendaCancellationViewModel : BaseViewModel<EventItem>
    {
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Item being cancelled, replaced by the navigation parameter in Init(EventItem); its
        /// BKNG_ServiceTypeAgenda_Id is the key sent in the cancellation request.
        /// </summary>
        private EventItem _eEventItem;
        /// <summary>
        /// Reasons offered to the user; stays null if the API call fails or returns an empty list.
        /// </summary>
        private ObservableCollection<AgendaCancellationResponse> _CancellationList;
        private AgendaCancellationResponse _SelectedCancellation;
        /// <summary>
        /// Starts false, is set true by Init(EventItem) and is set false again only after a
        /// confirmed cancellation.
        /// </summary>
        private bool _IsEnabledCR;

        public Command InsertCancellationProcessCommand { get; }
        public Command BackProcessCommand { get; }
        public EventItem eEventItem { get => _eEventItem; set { _eEventItem = value; OnPropertyChanged("eEventItem"); } }
        public ObservableCollection<AgendaCancellationResponse> CancellationList { get => _CancellationList; set { _CancellationList = value; OnPropertyChanged("CancellationList"); } }
        public AgendaCancellationResponse SelectedCancellation { get => _SelectedCancellation; set { _SelectedCancellation = value; OnPropertyChanged("SelectedCancellation"); } }
        public bool IsEnabledCR { get => _IsEnabledCR; set { _IsEnabledCR = value; OnPropertyChanged("IsEnabledCR"); } }


        public AgendaCancellationViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _eEventItem = new EventItem();

            InsertCancellationProcessCommand = new Command(async () => await MakeCancellationAsync());
            BackProcessCommand = new Command(async () => await BackProcessAsync());
        }

        /// <summary>
        /// The parameterless overload does nothing; this screen gets its item and reasons only
        /// through Init(EventItem).
        /// </summary>
        public override async Task Init()
        {
        }

        public override async Task Init(EventItem parameter)
        {
            this.eEventItem = parameter;

            IsEnabledCR = true;

            // Awaited, so Init completes only after the reasons are loaded, or after the load has
            // failed and been logged.
            await LoadCancellationReasonAsync();
        }

        private async Task MakeCancellationAsync()
        {
            // Re-entry guard: a second tap while a cancellation or the reason load is in progress
            // is ignored, because both methods share IsBusy.
            if (IsBusy) { return; }

            try
            {
                IsBusy = true;

                AgendaResponse eAgendaResponse = null;

                // If the user answers NO, nothing is sent and the finally block clears IsBusy.
                if (await Dialogs.ConfirmAsync("Seguro que desea cancelar?", "Cancelacion", "SI", "NO"))
                {
                    // The loading indicator is disposed when the using block ends, including when
                    // an exception leaves it for the catch below.
                    using (Dialogs.Loading("Cancelando..."))
                    {

                        AnalyticsService.TrackEvent("Cancelando campo de evento", new Dictionary<string, string>
                        {
                            { "Method", $"{this.GetType().Name}.{nameof(MakeCancellationAsync)}()"}
                        });


                        AgendaCustomerRequest eAgendaRequest = new AgendaCustomerRequest();
                        eAgendaRequest.BKNG_ServiceTypeAgenda_Id = this.eEventItem.BKNG_ServiceTypeAgenda_Id;

                        // Without a selected reason no request is sent and the user is asked to
                        // pick one. Because the load preselects the first reason, this happens
                        // only when no reasons were loaded or SelectedCancellation was set to
                        // null.
                        if (_SelectedCancellation != null)
                        {
                            eAgendaRequest.BKNG_CancellationReason_Id = _SelectedCancellation.BKNG_CancellationReason_Id;

                            eAgendaResponse = await _ApiDataService.UpdateCustomerOnAgenda(eAgendaRequest);

                            // Success needs two checks: the session tag must be successful and the
                            // response must report updatedCustomer true. If either check fails,
                            // the server's SessionTag.Message is shown instead.
                            if (eAgendaResponse.SessionTag.IsSuccessFull)
                            {
                                if (eAgendaResponse?.updatedCustomer == true)
                                {
                                    await Dialogs.AlertAsync("Su campo ha sido cancelado.");
                                    // Disabling only on confirmed success leaves the action
                                    // available for another attempt after a server-side refusal.
                                    IsEnabledCR = false;
                                }
                                else
                                    await Dialogs.AlertAsync(eAgendaResponse.SessionTag.Message);
                            }
                            else
                                await Dialogs.AlertAsync(eAgendaResponse.SessionTag.Message);
                        }
                        else
                        {
                            await Dialogs.AlertAsync("Se debe seleccionar Razón de cancelación.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged to analytics with the method name; the user sees no
                // alert, and the loading dialog has already been closed by the using block.
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", $"{this.GetType().Name}.{nameof(MakeCancellationAsync)}()"}

                });
            }
            finally
            {
                IsBusy = false;
            }
        }


        private async Task LoadCancellationReasonAsync()
        {
            // If another operation holds IsBusy, this returns without loading and CancellationList
            // stays as it was.
            if (IsBusy) { return; }

            try
            {
                IsBusy = true;

                using (Dialogs.Loading("Cargando..."))
                {
                    // Starts as an empty response so the variable is never null before the call;
                    // the API result overwrites it.
                    AgendaCancellationReasonResponse cancellationResult = new AgendaCancellationReasonResponse();

                    // The inner try logs any error from the call or the list handling; the outer
                    // try only makes sure IsBusy is cleared.
                    try
                    {
                        AnalyticsService.TrackEvent("Cargando Informacion perfil cliente", new Dictionary<string, string>
                        {
                            { "Method", $"{this.GetType().Name}.LoadCancellationReason()"}
                        });

                        cancellationResult = await _ApiDataService.GetCancellationReason(new AgendaAppRequest());

                        // An unsuccessful session tag is passed to ShowMessageAsync.
                        if (cancellationResult.SessionTag.IsSuccessFull)
                        {
                            if (cancellationResult != null)
                            {
                                // An empty or missing list leaves CancellationList and
                                // SelectedCancellation unchanged. If, say, three reasons come
                                // back, the list holds all three and the first becomes the
                                // preselected reason.
                                if (cancellationResult.VloListCancellationReason?.Count > 0)
                                {
                                    this.CancellationList = new ObservableCollection<AgendaCancellationResponse>(cancellationResult.VloListCancellationReason);
                                    this.SelectedCancellation = cancellationResult.VloListCancellationReason[0];
                                }
                            }
                        }
                        else
                            await ShowMessageAsync(cancellationResult?.SessionTag);
                    }
                    catch (Exception ex)
                    {
                        AnalyticsService.TrackError(ex, new Dictionary<string, string>
                        {
                            { "Method", $"{this.GetType().Name}.LoadCancellationReason()"}
                        });
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns to the previous page through the navigation service, with no IsBusy check.
        /// </summary>
        private async Task BackProcessAsync()
        {
            await NavService.GoBack();
        }
    }
}
