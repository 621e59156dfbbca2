/*
 * Backs a modal picker for the customer's favorite recurring service payments, which are passed in
 * through Init. Init(list) shows the list and keeps it as the unfiltered source, and the search
 * command narrows the shown collection by lookup value or definition name. Tapping an item sends
 * it through MessagingCenter to the ServiceFavoritePaymentViewModel beneath the modal, then closes
 * the modal. Cancel only closes the modal. Init(list) has to run before searching, as the filter
 * reads the kept source.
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
    public class ServicePaymentFavoriteSelectionViewModel : BaseViewModel<List<ServicePaymentRecurringByCustomer>>
    {
        //Service
        private readonly IApiDataService _ApiDataService;

        private ObservableCollection<ServicePaymentRecurringByCustomer> _ServicePaymentFavorites;
        /// <summary>
        /// Source list for every search, so clearing or narrowing a search never loses items.
        /// </summary>
        private List<ServicePaymentRecurringByCustomer> _OriginalList;

        public ServicePaymentFavoriteSelectionViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            //Services
            _ApiDataService = apiDataService;

            //Collections
            _ServicePaymentFavorites = new ObservableCollection<ServicePaymentRecurringByCustomer>();

            //Commands
            TapCommand = new Command<ServicePaymentRecurringByCustomer>(async (ServicePaymentRecurringByCustomer obj) => await TapCommandAsync(obj));
            SearchCommand = new Command<string>(async (string filter) => await SearchCommandAsync(filter));
            CancelCommand = new Command(async () => await CancelCommandAsync());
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

        public Command CancelCommand { get; set; }

        private async Task CancelCommandAsync()
        {
            await NavService.GoBackModal();
        }

        private async Task SearchCommandAsync(string filter)
        {
            try
            {
                // Matches when the lookup value or definition name contains the filter, ignoring
                // case; the filter "agua" matches "Agua Central". An empty filter keeps
                // everything. A null filter or a null field throws into the catch.
                var results = _OriginalList.Where(x => x.ServicePaymentRecurringByCustomer_LookupValue.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1 || x.ServicePaymentDefinition_Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1);

                if (results != null)
                {
                    // An empty result leaves the current list on screen instead of showing
                    // nothing.
                    if (results.Count() > 0)
                    {
                        _ServicePaymentFavorites.Clear();
                        // The new collection replaces the old one and raises a property change so
                        // the list rebinds.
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
        /// The tapped favorite goes under the "ServiceFavoriteSelection" key to the previous modal
        /// view model of type ServiceFavoritePaymentViewModel, and subscribers run before the modal
        /// is closed.
        /// </summary>
        private async Task TapCommandAsync(ServicePaymentRecurringByCustomer obj)
        {
            //Send item to previous viewmodel
            MessagingCenter.Send(NavService.GetPreviousViewModelModal<ServiceFavoritePaymentViewModel>(false), "ServiceFavoriteSelection", obj);
            //Close Modal page
            await NavService.GoBackModal();
        }

        /// <summary>
        /// This Init does nothing; data comes only from Init(list).
        /// </summary>
        public override async Task Init()
        {
        }

        public override async Task Init(List<ServicePaymentRecurringByCustomer> parameter)
        {
            // The list is copied into the bound collection, and its original reference becomes the
            // search source.
            ServicePaymentFavorites = new ObservableCollection<ServicePaymentRecurringByCustomer>(parameter);
            this._OriginalList = parameter;
        }
    }
}
