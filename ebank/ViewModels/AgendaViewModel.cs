using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
    public class AgendaViewModel : BaseViewModel
    {        
        private readonly IApiDataService _ApiDataService;
        private EventItem _SelectedEventType;       
        public ObservableCollection<EventItem> _EventItems;

        /// <summary>
        /// Each filter list is replaced by a new collection on every load, while the matching
        /// _Selected field is what the API requests read, so the two can differ when a placeholder
        /// is selected but not in the list.
        /// </summary>
        private ObservableCollection<AgendaSite> _SiteList;
        private AgendaSite _SelectedSite;

        private ObservableCollection<AgendaServiceType> _ServiceTypeList;
        private AgendaServiceType _SelectedServiceType;

        private ObservableCollection<AgendaProfessional> _ProfessionalList;
        private AgendaProfessional _SelectedProfessional;

        /// <summary>
        /// Lower bound exposed for choosing the search day; set once at construction to January 1
        /// of the current year.
        /// </summary>
        private DateTime _MinDate;
        /// <summary>
        /// Day the agenda search uses; only its year, month and day reach the request.
        /// </summary>
        private DateTime _CurrenDate;

        #region Propiedades
        public Command LoadSitesCommand { get; }
        public Command LoadServicesTypeCommand { get; }
        public Command LoadProfessionalCommand { get; }
        public Command SearchAgendaProcessCommand { get; }
        public Command SelectEventCommand { get; }
        public Command BackProcessCommand { get; }

        public EventItem SelectedEventType
        {
            get => _SelectedEventType;
            set { _SelectedEventType = value; OnPropertyChanged(nameof(SelectedEventType)); }
        }

        public ObservableCollection<EventItem> EventItems
        {
            get => _EventItems;
            set { _EventItems = value; OnPropertyChanged(nameof(EventItems)); }
        }

        public ObservableCollection<AgendaSite> SiteList
        {
            get => _SiteList;
            set { _SiteList = value; OnPropertyChanged(nameof(SiteList)); }
        }

        public AgendaSite SelectedSite
        {
            get => _SelectedSite;
            // Null assignments are ignored and keep the previous site. A real pick runs
            // LoadServicesTypeCommand, which returns at once if any load is in progress, such as
            // when LoadSitesAsync sets this itself.
            set
            {               
                if (value != null)
                {
                    _SelectedSite = value;
                    OnPropertyChanged(nameof(SelectedSite));
                    LoadServicesTypeCommand.Execute(null);
                }               
            }
        }

        public ObservableCollection<AgendaServiceType> ServiceTypeList
        {
            get => _ServiceTypeList;
            set { _ServiceTypeList = value; OnPropertyChanged(nameof(ServiceTypeList)); }
        }

        public AgendaServiceType SelectedServiceType
        {
            get => _SelectedServiceType;
            // Same pattern as SelectedSite: null is ignored, and a real pick reloads professionals
            // unless another load holds IsBusy.
            set
            {
                if (value != null)
                {
                    _SelectedServiceType = value;
                    OnPropertyChanged(nameof(SelectedServiceType));
                    LoadProfessionalCommand.Execute(null);
                }                
            }
        }

        public ObservableCollection<AgendaProfessional> ProfessionalList
        {
            get => _ProfessionalList;
            set { _ProfessionalList = value; OnPropertyChanged(nameof(ProfessionalList)); }
        }

        public AgendaProfessional SelectedProfessional
        {
            get => _SelectedProfessional;
            // Null is ignored here too; choosing a professional starts no load, so new results
            // appear only after SearchAgendaProcessCommand runs.
            set
            {
                if (value != null)
                {
                    _SelectedProfessional = value;
                    OnPropertyChanged(nameof(SelectedProfessional));
                }
            }
        }

        public DateTime MinDate
        {
            get => _MinDate;
            set { _MinDate = value; OnPropertyChanged(nameof(MinDate)); }
        }

        public DateTime CurrenDate
        {
            get => _CurrenDate;
            set { _CurrenDate = value; OnPropertyChanged(nameof(CurrenDate)); }
        }
        #endregion

        #region Constructors
        public AgendaViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base (navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            EventItems = new ObservableCollection<EventItem>();

            SelectEventCommand = new Command<EventItem>(async (EventItem model) => await ExecuteSelectEventCommand(model));
            LoadSitesCommand = new Command(async () => await LoadSitesAsync());
            LoadServicesTypeCommand = new Command(async () => await LoadServicesTypeAsync());
            LoadProfessionalCommand = new Command(async () => await LoadProfessionalAsync());
            SearchAgendaProcessCommand = new Command(async () => await LoadAgendaAsync());

            // With a current time in any month of a given year, this yields midnight of the first
            // of January of that same year.
            this._MinDate = new DateTime(DateTime.Now.Year, 1, 1);
            this._CurrenDate = DateTime.Now;

            BackProcessCommand = new Command(async () => await BackProcessAsync());

            // Written to the field, not the property, so no load starts during construction; it
            // gives later requests a site with a null id until a list arrives.
            _SelectedSite = new AgendaSite() { BKNG_Site_Id = null, Site_Name = "Todos" }; 
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each step awaits the previous one, and LoadSitesAsync itself awaits the service-type and
        /// professional loads, so the agenda request sees the selections they leave behind.
        /// </summary>
        public override async Task Init()
        {
            await LoadSitesAsync();
            await LoadAgendaAsync();
        }

        private async Task LoadSitesAsync()
        {
            // Returns silently while another load runs; the setters' command calls rely on this to
            // do nothing inside a load.
            if (IsBusy)
                return;
            IsBusy = true;
            AgendaSiteResponse response = null;
            // The loading overlay stays up until the using block ends. Exceptions are only tracked
            // through analytics, with no message shown to the user.
            using (var o = Dialogs.Loading("Cargando..."))
            {
                try
                {
                    AnalyticsService.TrackEvent("Cargando Informacion perfil cliente", new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadSites()" } });
                    response = await _ApiDataService.GetSite(new AgendaAppRequest()); 
                    if (response.SessionTag.IsSuccessFull)
                    {
                        if(response!=null && response.VloListSite?.Count>0)
                        {
                            this.SiteList = new ObservableCollection<AgendaSite>(response.VloListSite);
                            this.SiteList.Insert(0, _SelectedSite);
                            this.SelectedSite = this._SiteList.FirstOrDefault();
                        }  
                    }
                    else
                    {
                        await ShowMessageAsync(response?.SessionTag);
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadSites()" } });
                }
                finally
                {
                    this.IsBusy = false;
                }
            }
            // Runs after finally has cleared IsBusy, so the service-type step really executes. It
            // also runs when the site request fails, using whatever site is currently selected.
            await LoadServicesTypeAsync();
        }

        private async Task LoadServicesTypeAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            AgendaServiceTypeResponse response = null;
            using (var o = Dialogs.Loading("Cargando..."))
            {
                try
                {
                    AnalyticsService.TrackEvent("Cargando Informacion perfil cliente", new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadServicesTypeAsync()" } });
                    var request = new AgendaAppRequest();
                    request.BKNG_Site_Id = this._SelectedSite.BKNG_Site_Id;
                    response = await _ApiDataService.GetServiceType(request);

                    if (response.SessionTag.IsSuccessFull)
                    {
                        _SelectedServiceType = new AgendaServiceType() { BKNG_ServiceType_Id = null, ServiceType_Name = "Todos" };
                        this.ServiceTypeList = new ObservableCollection<AgendaServiceType>(response.VloListServiceType);
                        // When results exist, the placeholder goes on top but the first real
                        // service type is selected; the setter's reload is swallowed by IsBusy.
                        if (response!=null && response.VloListServiceType?.Count > 0)
                        {
                            this.ServiceTypeList.Insert(0, _SelectedServiceType);
                            this.SelectedServiceType = response.VloListServiceType[0];
                        }
                        if (this._SelectedSite.BKNG_Site_Id == null)
                        {
                            this.ServiceTypeList.Insert(0, _SelectedServiceType);
                            this.SelectedServiceType = this._ServiceTypeList[0];
                        }
                    }
                    else
                    {
                        await ShowMessageAsync(response?.SessionTag);
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadServicesTypeAsync()" } });
                }
                finally
                {
                    this.IsBusy = false;
                }
            }
            // Stays null only when no successful service-type load has ever set it; in that case
            // the professional step is skipped.
            if (this._SelectedServiceType != null)
                await LoadProfessionalAsync();
        }

        private async Task LoadProfessionalAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            AgendaProfessionalResponse response = null;
            using (var o = Dialogs.Loading("Cargando..."))
            {
                try
                {
                    AnalyticsService.TrackEvent("Cargando Informacion perfil cliente", new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadProfessionalAsync()" } });
                    var request = new AgendaAppRequest();
                    request.BKNG_ServiceType_Id = this._SelectedServiceType.BKNG_ServiceType_Id;
                    response = await _ApiDataService.GetProfessional(request);

                    if (response.SessionTag.IsSuccessFull)
                    {
                        _SelectedProfessional = new AgendaProfessional() { BKNG_Professional_Id = null, Professional_Name = "Todos" };
                        this.ProfessionalList = new ObservableCollection<AgendaProfessional>(response.VloListProfessional);
                        if (response!=null && response.VloListProfessional?.Count > 0)
                        {
                            this.ProfessionalList.Insert(0, _SelectedProfessional);
                            this.SelectedProfessional = response.VloListProfessional[0];
                        }
                        if (this._SelectedServiceType.BKNG_ServiceType_Id == null)
                        {
                            this.ProfessionalList.Insert(0, _SelectedProfessional);
                            this.SelectedProfessional = this._ProfessionalList[0];
                        }
                    }
                    else
                    {
                        await ShowMessageAsync(response?.SessionTag);
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadProfessionalAsync()" } });
                }
                finally
                {
                    this.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Reads all three _Selected fields, so it depends on the earlier loads, or the constructor
        /// and placeholder values, having left none of them null.
        /// </summary>
        private async Task LoadAgendaAsync()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // Cleared before the request, so a failed or empty search leaves no stale events on
            // screen.
            this.EventItems.Clear();
            AgendaResponse response = null;
            using (var o = Dialogs.Loading("Cargando..."))
            {
                try
                {
                    AnalyticsService.TrackEvent("Cargando Informacion perfil cliente", new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadAgendaAsync()" } });
                    var request = new AgendaAppRequest();
                    // Drops the time of day. For example, 14:35:10 on the chosen day becomes
                    // 00:00:00 on that same day.
                    request.CurrentDate = new DateTime(this._CurrenDate.Year, this._CurrenDate.Month, this._CurrenDate.Day, 0, 0, 0);
                    request.BKNG_Site_Id = this._SelectedSite.BKNG_Site_Id;
                    request.BKNG_ServiceType_Id = this._SelectedServiceType.BKNG_ServiceType_Id;
                    request.BKNG_Professional_Id = this._SelectedProfessional.BKNG_Professional_Id;
                    response = await _ApiDataService.GetAgenda(request);

                    if (response.SessionTag.IsSuccessFull)
                    {
                        if(response!=null && response.VloListAgenda?.Count > 0)
                        {
                            foreach (var serviceAgenda in response.VloListAgenda)
                            {
                                // Free places are the maximum minus the current count. For
                                // example, 10 − 7 = 3. A null count makes Value throw; the catch
                                // logs it, and items already added stay in the list.
                                int AditionalCampsNumber = (serviceAgenda.ServiceTypeAgenda_MaximumPeople.Value - serviceAgenda.ServiceTypeAgenda_CurrentPeople.Value);
                                int Minutes_TimeEnd = serviceAgenda.ServiceTypeAgenda_TimeEnd.Minutes;
                                int Minutes = serviceAgenda.ServiceTypeAgenda_Time.Minutes;
                                var Date = serviceAgenda.ServiceTypeAgenda_Date.Value.ToString("dd/MM/yyyy");
                                // Pads minutes to two digits, so 5 becomes "05", while hours below
                                // are left unpadded.
                                string Mins = Minutes.ToString("00");
                                string Mins_End = Minutes_TimeEnd.ToString("00");

                                // A slot from 9:05 to 10:30 gets the schedule "<date>  de 9:05 a
                                // 10:30", with the date as dd/MM/yyyy. The ids and names are
                                // copied through so the reservation screen receives them with the
                                // item.
                                this.EventItems.Add(new EventItem()
                                {
                                    title = serviceAgenda.BKNG_ServiceTypeAgendaTemplate_IdName,
                                    schedule = string.Format("{0}  de {1}:{2} a", Date, serviceAgenda.ServiceTypeAgenda_Time.Hours, Mins) + string.Format(" {0}:{1}",  serviceAgenda.ServiceTypeAgenda_TimeEnd.Hours, Mins_End),
                                    place = string.Format("Campos Disponibles: {0}", AditionalCampsNumber),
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
                                    NumberPlace = AditionalCampsNumber,
                                    AditionalInfo = serviceAgenda.BKNG_Professional_IdName + ", " + serviceAgenda.BKNG_ServiceType_IdName + ", " + serviceAgenda.BKNG_Site_IdName,
                                });
                            }
                        }
                        else
                        {
                            // Shown only on a successful response with no slots; failures go
                            // through ShowMessageAsync or the catch instead.
                            await Dialogs.AlertAsync("No se han encontrado eventos con los datos ingresados.");
                        }        
                    }
                    else
                    {
                        await ShowMessageAsync(response?.SessionTag);
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "AgendaViewModel.LoadAgendaAsync()" } });
                }
                finally
                {
                    this.IsBusy = false;
                }
            }
        }

        async Task ExecuteSelectEventCommand(EventItem model)
        {            
            // Matches by title, so when several events share a title, the first one in the list
            // gets the black border, not necessarily the tapped one.
            int index = EventItems.ToList().FindIndex(p => p.title == model.title);
            if (index > -1)
            {
                EventItems[index].borderColor = "#000000";
            }
            // The tapped item itself is passed as the navigation parameter, whichever entry was
            // recoloured.
            await NavService.NavigateTo<AgendaReservationViewModel, EventItem>(model);
        }

        private async Task BackProcessAsync()
        {
            // Leaves the screen through the navigation service without changing any state here.
            await NavService.GoBack();
        }

        
        #endregion
    }
}
