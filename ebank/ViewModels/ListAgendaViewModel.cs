/*
 * Fills EventItems from the agenda service each time Init runs, turning every returned booking
 * into a display-ready EventItem. Each item gets a formatted schedule line and a combined detail
 * string. Loading is guarded by IsBusy and wrapped in a loading dialog. Exceptions are only logged
 * to analytics, while an unsuccessful session tag or an empty list is reported to the user.
 * SelectEventCommand hands the chosen item to the cancellation view model as its navigation
 * parameter, and BackProcessCommand goes back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using ebank.Services;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.DataBase;
using Acr.UserDialogs;

namespace ebank.ViewModels
{
    /// <summary>
    /// The customer's own bookings (GetAgendasByCustomer); tapping one opens its cancellation.
    /// </summary>
    public class ListAgendaViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Assigned only in the constructor; later loads clear and refill this same collection, so
        /// the bound list keeps one instance.
        /// </summary>
        private ObservableCollection<EventItem> _EventItems;

        #region Propiedades
        public Command SelectEventCommand { get; }
        public Command BackProcessCommand { get; }

        public ObservableCollection<EventItem> EventItems
        {
            get => _EventItems;
            set { _EventItems = value; OnPropertyChanged(nameof(EventItems)); }
        }
        #endregion

        #region Constructors
        public ListAgendaViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            EventItems = new ObservableCollection<EventItem>();

            // The typed Command casts the bound parameter to EventItem; the handler ignores null.
            SelectEventCommand = new Command<EventItem>(async (EventItem model) => await ExecuteSelectEventCommand(model));
            BackProcessCommand = new Command(async () => await BackProcessAsync());

            Title = "Mis Reservaciones";
        }
        #endregion

        #region Methods
        public override async Task Init()
        {
            await LoadAgendaAsync();
        }

        private async Task LoadAgendaAsync()
        {
            // A call made while a load is running returns at once, so reappearing pages do not
            // start parallel requests.
            if (IsBusy)
                return;
            IsBusy = true;
            // Cleared before the request, so on failure or an empty result the list stays empty
            // instead of showing older bookings.
            this.EventItems.Clear();
            AgendaResponse response = null;
            // Disposing the loading dialog at the end of the using block hides it on every path,
            // exceptions included.
            using (var o = Dialogs.Loading("Cargando..."))
            {
                try
                {
                    AnalyticsService.TrackEvent("Cargando reservaciones del cliente", new Dictionary<string, string> { { "Method", "ListAgendaViewModel.LoadAgendaAsync()" } });
                    response = await _ApiDataService.GetAgendasByCustomer(new AgendaAppRequest());

                    if (response.SessionTag.IsSuccessFull)
                    {
                        // A null list and an empty list both go to the "no bookings" alert.
                        if (response.VloListAgenda?.Count > 0)
                        {
                            foreach (var serviceAgenda in response.VloListAgenda)
                            {
                                var Date = serviceAgenda.ServiceTypeAgenda_Date.Value.ToString("dd/MM/yyyy");
                                // Minutes are zero-padded but hours are not. A booking from 9:05
                                // to 10:30 gives "<date>  de 9:05 a 10:30", with two spaces after
                                // the date.
                                string Mins = serviceAgenda.ServiceTypeAgenda_Time.Minutes.ToString("00");
                                string Mins_End = serviceAgenda.ServiceTypeAgenda_TimeEnd.Minutes.ToString("00");

                                // Every loaded booking is marked "Reservado" with the same grey
                                // border. AditionalInfo joins professional, service type and site
                                // with commas.
                                this.EventItems.Add(new EventItem()
                                {
                                    title = serviceAgenda.BKNG_ServiceTypeAgendaTemplate_IdName,
                                    schedule = string.Format("{0}  de {1}:{2} a", Date, serviceAgenda.ServiceTypeAgenda_Time.Hours, Mins) + string.Format(" {0}:{1}", serviceAgenda.ServiceTypeAgenda_TimeEnd.Hours, Mins_End),
                                    place = "Reservado",
                                    BKNG_ServiceTypeAgenda_Id = serviceAgenda.BKNG_ServiceTypeAgenda_Id.Value,
                                    ServiceTypeAgenda_Time = serviceAgenda.ServiceTypeAgenda_Time,
                                    ServiceTypeAgenda_TimeEnd = serviceAgenda.ServiceTypeAgenda_TimeEnd,
                                    BKNG_Professional_Id = serviceAgenda.BKNG_Professional_Id,
                                    Site = serviceAgenda.BKNG_Site_IdName,
                                    BKNG_ServiceType_Id = serviceAgenda.BKNG_ServiceType_Id,
                                    ServiceType = serviceAgenda.BKNG_ServiceType_IdName,
                                    Professional = serviceAgenda.BKNG_Professional_IdName,
                                    BKNG_Site_Id = serviceAgenda.BKNG_Site_Id,
                                    borderColor = "#B2B2B2",
                                    AditionalInfo = serviceAgenda.BKNG_Professional_IdName + ", " + serviceAgenda.BKNG_ServiceType_IdName + ", " + serviceAgenda.BKNG_Site_IdName,
                                });
                            }
                        }
                        else
                        {
                            await Dialogs.AlertAsync("No tiene reservaciones.");
                        }
                    }
                    else
                    {
                        // An unsuccessful response is reported through the base class's message
                        // helper with its session tag.
                        await ShowMessageAsync(response?.SessionTag);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only tracked, so the user sees no error and the list stays
                    // empty or partly filled.
                    AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ListAgendaViewModel.LoadAgendaAsync()" } });
                }
                finally
                {
                    // Reset in finally so a failed load does not block later loads.
                    this.IsBusy = false;
                }
            }
        }

        async Task ExecuteSelectEventCommand(EventItem model)
        {
            if (model == null)
                return;

            // The tapped booking is passed as the navigation parameter of
            // AgendaCancellationViewModel.
            await NavService.NavigateTo<AgendaCancellationViewModel, EventItem>(model);
        }

        private async Task BackProcessAsync()
        {
            await NavService.GoBack();
        }
        #endregion
    }
}
