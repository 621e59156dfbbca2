/*
 * Shows the customer's saved recurring service payments as a selectable list and passes the chosen
 * ones to ServiceMultipleDetailFavoritePaymentViewModel. Init calls LoadServices, which fetches
 * the service payment definitions into ServicePaymentData. It then builds ServicePaymentFavorites
 * from that response's Favorites and leaves out entries whose processing alias is
 * TELEDOLAR_RECHARGE. Taps flip each favorite's Selected flag, and the payment command sends every
 * flagged favorite to the detail screen, whose Init then searches pending vouchers for each.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers.Validations;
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
    public class ServiceMultipleFavoritePaymentViewModel : BaseViewModel
    {
        readonly IApiDataService _ApiDataService;
        ValidatableObject<int?> _SelectedServiceDefinitionID;
        ServicePaymentDefinition _ServicePaymentDefinitionSelected;
        ObservableCollection<ServicePaymentRecurringByCustomer> _ServicePaymentFavorites;
        List<ServicePaymentRecurringByCustomer> _selectedPaymentRecurring;

        public ICommand ProcessPaymentTapCommand { get; set; }
        public ICommand GetSelectedItemsCommand { get; set; }
        public ICommand SelectItemCommand { get; set; }
        public ICommand CancelTapCommand { get; set; }

        public ObservableCollection<ServicePaymentRecurringByCustomer> ServicePaymentFavorites
        {
            get => _ServicePaymentFavorites;
            set
            {
                _ServicePaymentFavorites = value;
                OnPropertyChanged(nameof(ServicePaymentFavorites));
            }
        }

        public List<ServicePaymentRecurringByCustomer> SelectedPaymentRecurring
        {
            get => _selectedPaymentRecurring;
            set
            {
                if (_selectedPaymentRecurring != value)
                {
                    _selectedPaymentRecurring = value;
                }
            }
        }

        /// <summary>
        /// Holds the last definitions response, and only LoadServices writes it.
        /// </summary>
        public PublicServicePaymentAppResponse ServicePaymentData { get; set; }

        public ServiceMultipleFavoritePaymentViewModel(
          INavService navService,
          IApiDataService apiDataService,
          IAnalyticsService analyticsService,
          IUserDialogs dialogs,
          IPathService dbPathService,
          AppData data
        ) : base(
            navService,
            analyticsService,
            dialogs,
            dbPathService,
            data)
        {
            // -- Dependency injection stuff
            _ApiDataService = apiDataService;

            _ServicePaymentFavorites = new ObservableCollection<ServicePaymentRecurringByCustomer>();
            SelectedPaymentRecurring = new List<ServicePaymentRecurringByCustomer>();
            ProcessPaymentTapCommand = new Command(
                async () => await ProcessPaymentTapCommandAsync()
            );
            // Bound to each favorite row: the tapped ServicePaymentRecurringByCustomer is the
            // parameter.
            SelectItemCommand = new Command<ServicePaymentRecurringByCustomer>(
                async (obj) => await GetSelectedItemsCommandAsync(obj)
            );
            CancelTapCommand = new Command(
                async () => await CancelTapCommandAsync()
            );
        }

        async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }

        async Task LoadServices()
        {
            // A call made while IsBusy is set returns without loading and leaves the current list
            // in place.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                using (Dialogs.Loading("Obteniendo Servicios..."))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Servicios", new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" }, });

                    BaseRequest request = new BaseRequest();

                    // A null response or a null Favorites list throws on the next line; the catch
                    // tracks it, and ServicePaymentFavorites keeps its previous collection, which
                    // is empty after construction.
                    ServicePaymentData = await _ApiDataService.GetServicePaymentDefinitions(request);
                    
                    // Assigning a new collection through the property raises the change
                    // notification, so a bound list redraws with the filtered favorites.
                    ServicePaymentFavorites = new ObservableCollection<ServicePaymentRecurringByCustomer>(ServicePaymentData.Favorites.Where((X) => X.ServicePaymentProcessingEntity_ProgrammingAlias != "TELEDOLAR_RECHARGE").ToList());
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" }, });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each Init fetches again and replaces the list with the newly returned items.
        /// </summary>
        public override async Task Init()
        {
            await LoadServices();
        }

        async Task ProcessPaymentTapCommandAsync()
        {
            try
            {
                // Collects favorites by the Selected flag that SelectItemCommand sets.
                List<ServicePaymentRecurringByCustomer> selectedServices = ServicePaymentFavorites.Where((X) => X.Selected == true).ToList();

                // Navigation happens even when nothing is selected; the detail view model's Init
                // does nothing with an empty list, so that screen shows no vouchers.
                await NavService.NavigateTo<ServiceMultipleDetailFavoritePaymentViewModel, List<ServicePaymentRecurringByCustomer>>(selectedServices);
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" }, });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Flips the tapped favorite's Selected flag in place, so ProcessPaymentTapCommandAsync
        /// reads the flags from the same objects held in ServicePaymentFavorites.
        /// </summary>
        async Task GetSelectedItemsCommandAsync(ServicePaymentRecurringByCustomer ListSelectedItems)
        {
            try
            {

                if (ListSelectedItems.Selected)
                {
                    ListSelectedItems.Selected = false;
                }
                else { ListSelectedItems.Selected = true; }

            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.ProcessPaymentTapCommandAsync()" }, });
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
