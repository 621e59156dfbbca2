/*
 * Backs a modal picker for service payment definitions that are handed in through Init. Init(list)
 * shows the list and keeps it as the unfiltered source, and the search command narrows the shown
 * collection from that source by company name or definition name. Tapping an item sends it through
 * MessagingCenter to the ServicePaymentViewModel beneath the modal, then closes the modal. Cancel
 * only closes the modal. Init(list) has to run before any search, because the filter reads the
 * kept source list.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class ServicePaymentDefinitionSelectionViewModel : BaseViewModel<List<ServicePaymentDefinition>>
    {
        //Service
        private readonly IApiDataService _ApiDataService;

        private ObservableCollection<ServicePaymentDefinition> _ServicePaymentDefinitions;
        /// <summary>
        /// Unfiltered list from Init(list). Searches always filter this list rather than the shown
        /// collection, so a narrow search can be widened again.
        /// </summary>
        private List<ServicePaymentDefinition> _OriginalList;

        public ServicePaymentDefinitionSelectionViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            //Services
            _ApiDataService = apiDataService;

            //Collections
            _ServicePaymentDefinitions = new ObservableCollection<ServicePaymentDefinition>();

            //Commands
            TapCommand = new Command<ServicePaymentDefinition>(async (ServicePaymentDefinition obj) => await TapCommandAsync(obj));
            SearchCommand = new Command<string>(async (string filter) => await SearchCommandAsync(filter));
            CancelCommand = new Command(async () => await CancelCommandAsync());
        }

        public Command SearchCommand { get; set; }

        public ObservableCollection<ServicePaymentDefinition> ServicePaymentDefinitions
        {
            get { return _ServicePaymentDefinitions; }
            set
            {
                _ServicePaymentDefinitions = value;
                OnPropertyChanged(nameof(ServicePaymentDefinitions));
            }
        }

        public Command TapCommand { get; set; }

        public Command CancelCommand { get; set; }

        private async Task CancelCommandAsync()
        {
            await NavService.GoBackModal();
        }

        private async Task SearchCommandAsync(string filter)
        {
            try
            {
                // Keeps items whose company name or definition name contains the filter, ignoring
                // case under the invariant culture; "luz" matches "LUZ Norte". An empty filter
                // matches every item because IndexOf returns 0. A null filter or a null name
                // throws here, and the catch handles it.
                var results = _OriginalList.Where(x => x.ESRV_ServicePaymentCompany_Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1 || x.ServicePaymentDefinition_Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1);

                if (results != null)
                {
                    // When nothing matches, the shown collection is left as it was rather than
                    // emptied.
                    if (results.Count() > 0)
                    {
                        _ServicePaymentDefinitions.Clear();
                        // Assigning a new collection raises the property change so the view
                        // rebinds to the filtered items.
                        ServicePaymentDefinitions = new ObservableCollection<ServicePaymentDefinition>(results);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadSavingsAccountTypes()" } });
            }
        }

        /// <summary>
        /// The message goes under the "ServiceSelection" key with the tapped definition as payload
        /// and is addressed to the previous modal view model of type ServicePaymentViewModel. Send
        /// runs the subscribers synchronously, before the modal is closed.
        /// </summary>
        private async Task TapCommandAsync(ServicePaymentDefinition obj)
        {
            //Send item to previous viewmodel
            MessagingCenter.Send(NavService.GetPreviousViewModelModal<ServicePaymentViewModel>(false), "ServiceSelection", obj);
            //Close Modal page
            await NavService.GoBackModal();
        }

        /// <summary>
        /// The parameterless Init does nothing; the list arrives only through the typed overload.
        /// </summary>
        public override async Task Init()
        {
        }

        public override async Task Init(List<ServicePaymentDefinition> parameter)
        {
            // The passed list is copied into the bound collection, and the same list reference is
            // kept as the search source.
            ServicePaymentDefinitions = new ObservableCollection<ServicePaymentDefinition>(parameter);
            this._OriginalList = parameter;
        }
    }
}
