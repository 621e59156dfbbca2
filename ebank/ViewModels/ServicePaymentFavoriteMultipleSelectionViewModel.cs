/*
 * Backs a favorites screen that loads the customer's recurring service payments itself. While
 * ServicePaymentData is null, Init calls LoadServices, which fetches from the API under a loading
 * dialog and, on success, fills the bound favorites and keeps the unfiltered list. The search
 * command filters that list by text and also by processing-entity alias. Selected items collect in
 * SelectedPaymentRecurring through AddSelected, and the process and item-selected commands only
 * show alerts about them. Tapping an item sends it to the ServiceFavoritePaymentViewModel beneath
 * the modal and closes the modal.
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
    public class ServicePaymentFavoriteMultipleSelectionViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        /// <summary>
        /// Unfiltered favorites from the last successful load. It stays null until then, so a
        /// search made before loading throws inside the try and is only logged.
        /// </summary>
        private List<ServicePaymentRecurringByCustomer> _OriginalList;
        private ObservableCollection<ServicePaymentRecurringByCustomer> _ServicePaymentFavorites;
        private ObservableCollection<ServicePaymentRecurringByCustomer> _selectedPaymentRecurring;

        public ObservableCollection<ServicePaymentRecurringByCustomer> SelectedPaymentRecurring
        {
            get { return _selectedPaymentRecurring; }
            set
            {
                // This setter raises no property change, so replacing the collection does not
                // notify the view. Adding to the existing collection does notify, through the
                // ObservableCollection itself.
                if (_selectedPaymentRecurring != value)
                {
                    _selectedPaymentRecurring = value;
                }
            }
        }

        /// <summary>
        /// Private backing property for ServicePaymentData. Init checks whether it is null to
        /// decide whether to load.
        /// </summary>
        private PublicServicePaymentAppResponse _ServicePaymentData { get; set; }

        public PublicServicePaymentAppResponse ServicePaymentData
        {
            get { return this._ServicePaymentData; }
            set
            {
                this._ServicePaymentData = value;
                OnPropertyChanged(nameof(ServicePaymentData));
            }
        }

        public ServicePaymentFavoriteMultipleSelectionViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            //Services
            _ApiDataService = apiDataService;
            //Collections
            _ServicePaymentFavorites = new ObservableCollection<ServicePaymentRecurringByCustomer>();

            TapCommand = new Command<ServicePaymentRecurringByCustomer>(async (ServicePaymentRecurringByCustomer obj) => await TapCommandAsync(obj));
            SearchCommand = new Command<string>(async (string filter) => await SearchCommandAsync(filter));
            ProcessCommand = new Command(async () => await ProcessCommandAsync());

            SelectedPaymentRecurring = new ObservableCollection<ServicePaymentRecurringByCustomer>();
        }

        public Command SearchCommand { get; set; }

        public ObservableCollection<ServicePaymentRecurringByCustomer> ServicePaymentFavorites
        {
            get { return _ServicePaymentFavorites; }
            set
            {
                _ServicePaymentFavorites = value;
                OnPropertyChanged(nameof(ServicePaymentFavorites));
            }
        }

        public Command TapCommand { get; set; }

        public Command ProcessCommand { get; set; }

        /// <summary>
        /// The getter builds a new Command each time it is read. With a non-null parameter, the
        /// command shows an alert with the parameter's text and then empties the selection.
        /// </summary>
        public Command ItemSelectedCommand => new Command(new Action<object>((x) =>
         {
             if (x == null)
                 return;
             UserDialogs.Instance.Alert("Seleccionados" + x.ToString());

             SelectedPaymentRecurring.Clear();
         }));

        private async Task ProcessCommandAsync()
        {
            // Only reports the count; with 3 selected items the alert text is "Seleccionados3".
            UserDialogs.Instance.Alert("Seleccionados" + SelectedPaymentRecurring.Count().ToString());
        }

        private async Task SearchCommandAsync(string filter)
        {
            try
            {
                // Applies the same case-insensitive contains test to the lookup value or the
                // definition name. A match only counts if the item's
                // ServicePaymentProcessingEntity_ProgrammingAlias is exactly "TELEDOLAR_SERVICES",
                // so a name match with any other alias is dropped.
                var results = _OriginalList.Where(x => (x.ServicePaymentRecurringByCustomer_LookupValue.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1 || x.ServicePaymentDefinition_Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1) && (x.ServicePaymentProcessingEntity_ProgrammingAlias == "TELEDOLAR_SERVICES"));

                if (results != null)
                {
                    // With no matches, the shown favorites stay unchanged.
                    if (results.Count() > 0)
                    {
                        _ServicePaymentFavorites.Clear();
                        ServicePaymentFavorites = new ObservableCollection<ServicePaymentRecurringByCustomer>(results);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.SearchCommandAsync()" } });
            }
        }

        /// <summary>
        /// Null is ignored, but duplicates are not checked, so adding the same item twice counts it
        /// twice.
        /// </summary>
        public void AddSelected(ServicePaymentRecurringByCustomer obj)
        {
            if (obj != null)
                _selectedPaymentRecurring.Add(obj);
        }

        /// <summary>
        /// Uses the same "ServiceFavoriteSelection" key as the single-selection picker, so the
        /// receiving view model cannot tell the two apart.
        /// </summary>
        private async Task TapCommandAsync(ServicePaymentRecurringByCustomer obj)
        {
            //Send item to previous viewmodel
            MessagingCenter.Send(NavService.GetPreviousViewModelModal<ServiceFavoritePaymentViewModel>(false), "ServiceFavoriteSelection", obj);
            //Close Modal page
            await NavService.GoBackModal();
        }

        private async Task LoadServices()
        {
            // A second load is dropped while one is running. The finally block resets the flag
            // even when the API call throws.
            if (IsBusy) return;

            IsBusy = true;

            try
            {
                // The loading dialog is disposed when the using block ends, whether the call
                // returns or throws.
                using (Dialogs.Loading("Obteniendo Servicios...", null, null, true))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Servicios", new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });

                    ServicePaymentData = await _ApiDataService.GetServicePaymentDefinitions(new BaseRequest() { });
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // A failed fetch leaves ServicePaymentData null, so the method ends quietly and a
            // later Init tries again.
            if (ServicePaymentData == null)
                return;

            // On session success the favorites are shown and kept as the search source. The first
            // display is not filtered by alias; only searches apply that filter. Otherwise the
            // server's message is shown.
            if (ServicePaymentData.SessionTag.IsSuccessFull)
            {
                ServicePaymentFavorites = new ObservableCollection<ServicePaymentRecurringByCustomer>(ServicePaymentData.Favorites);
                _OriginalList = ServicePaymentData.Favorites;
            }
            else
            {
                Dialogs.Alert(ServicePaymentData.SessionTag.Message);
            }
        }

        /// <summary>
        /// Loading happens only while no response is stored. Any non-null response, even an
        /// unsuccessful one, stops later Init calls from reloading.
        /// </summary>
        public override async Task Init()
        {
            if (ServicePaymentData == null)
            {
                await LoadServices();
            }
        }
    }
}
