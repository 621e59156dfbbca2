/*
 * Turns a list of saved recurring service payments into a selectable list of pending vouchers and
 * passes the chosen ones to the next payment step. Init first fetches all service payment
 * definitions through LoadServices and stores them in ServicePaymentData. It then runs
 * ServiceDefinitionSearchCommandAsync once per favorite, one after another, and each run appends
 * at most one voucher to PendingVouchers. Both methods use the IsBusy flag as a re-entry guard,
 * which works because each call clears it in finally before the next call starts. Taps flip a
 * voucher's Selected flag, and the payment command passes only the flagged vouchers to
 * ServiceMultiplePaymentFavoritePaymentViewModel.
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
    /// <summary>
    /// The navigation parameter is the list of favorites flagged in
    /// ServiceMultipleFavoritePaymentViewModel, and Init receives it.
    /// </summary>
    public class ServiceMultipleDetailFavoritePaymentViewModel : BaseViewModel<List<ServicePaymentRecurringByCustomer>>
    {
        readonly IApiDataService _ApiDataService;
        ValidatableObject<int?> _SelectedServiceDefinitionID;
        ServicePaymentDefinition _ServicePaymentDefinitionSelected;
        ObservableCollection<ServicePaymentRecurringByCustomer> _ServicePaymentFavorites;
        ObservableCollection<ServicePaymentRecurringByCustomer> _selectedPaymentRecurring;

        public ICommand SelectItemCommand { get; set; }
        public ICommand ProcessPaymentTapCommand { get; set; }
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

        public ObservableCollection<ServicePaymentRecurringByCustomer> SelectedPaymentRecurring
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



        ServicePaymentDefinition _Service;
        /// <summary>
        /// Holds the definition matched by the last voucher search, or null when no definition had
        /// the requested id, because the search assigns the result of FirstOrDefault.
        /// </summary>
        public ServicePaymentDefinition Service { get => _Service; set { _Service = value; OnPropertyChanged(nameof(Service)); } }

        double _PVHeightRequest;
        public double PVHeightRequest { get => _PVHeightRequest; set { _PVHeightRequest = value; OnPropertyChanged(nameof(PVHeightRequest)); } }

        List<ServicePaymentRecurringByCustomer> _FavoriteServices;
        public List<ServicePaymentRecurringByCustomer> FavoriteServices { get => _FavoriteServices; set { _FavoriteServices = value; OnPropertyChanged(nameof(FavoriteServices)); } }

        ObservableCollection<ServicePaymentResponseItem> _PendingVouchers;
        /// <summary>
        /// Assigning a collection sizes the voucher list at 180 per item, so three vouchers give
        /// 540. Items appended later with Add do not run this setter again, and the constructor
        /// fills the backing field directly, so PVHeightRequest starts at 0.
        /// </summary>
        public ObservableCollection<ServicePaymentResponseItem> PendingVouchers { get => _PendingVouchers; set { _PendingVouchers = value; if (_PendingVouchers != null) PVHeightRequest = 180 * (_PendingVouchers.Count); OnPropertyChanged(nameof(PendingVouchers)); } }

        /// <summary>
        /// Filled by LoadServices. ServiceDefinitionSearchCommandAsync reads its Services list, so
        /// it must be loaded before any search runs.
        /// </summary>
        public PublicServicePaymentAppResponse ServicePaymentData { get; set; }

        public ServiceMultipleDetailFavoritePaymentViewModel(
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
            SelectedPaymentRecurring = new ObservableCollection<ServicePaymentRecurringByCustomer>();
            _PendingVouchers = new ObservableCollection<ServicePaymentResponseItem>();
            _Service = new ServicePaymentDefinition();
            // Bound to each voucher row: the tapped ServicePaymentResponseItem arrives as the
            // parameter, and only its Selected flag changes.
            SelectItemCommand = new Command<ServicePaymentResponseItem>(
                async (obj) => await GetSelectedItemsCommandAsync(obj)
            );
            ProcessPaymentTapCommand = new Command(
                async () => await ProcessPaymentTapCommandAsync()
            );
            _FavoriteServices = new List<ServicePaymentRecurringByCustomer>();
            CancelTapCommand = new Command(
                async () => await CancelTapCommandAsync()
            );
        }

        async Task CancelTapCommandAsync()
        {
            await NavService.GoBack();
        }

        /// <summary>
        /// Looks up one favorite's pending vouchers and appends the first voucher returned to
        /// PendingVouchers; it reports outcomes through dialogs instead of returning them.
        /// </summary>
        async Task ServiceDefinitionSearchCommandAsync(string LookupValue, string ProgrammingAlias, int DefinitionId, int LookupKey_Id)
        {
            // Returns silently when another load or search holds the flag, so that favorite gets
            // no voucher and no message.
            if (IsBusy)
                return;

            IsBusy = true;

            PublicServicePaymentAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Buscando Recibos Pendiente", new Dictionary<string, string> { { "Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" }, });


                // If ServicePaymentData is null because LoadServices failed, this throws inside
                // the try; the error is tracked, response stays null, and the method ends with the
                // no-vouchers alert below.
                Service = ServicePaymentData.Services.Where(x => x.ESRV_ServicePaymentDefinition_Id == DefinitionId).FirstOrDefault();

                // When no definition matches, no request is sent and response stays null, which
                // also leads to the no-vouchers alert.
                if (Service != null) {


                    PublicServicePaymentAppRequest request = new PublicServicePaymentAppRequest() { ESRV_ServicePaymentDefinition_Id = Service.ESRV_ServicePaymentDefinition_Id.Value, ESRV_ServicePaymentDefinitionLookupKey_Id = LookupKey_Id, LookupValue = LookupValue, ProgrammingAlias = ProgrammingAlias, };             

                    response = await _ApiDataService.GetPendingVouchers(request);

                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.ServiceDefinitionSearchCommandAsync()" }, });
            }
            finally
            {
                IsBusy = false;
            }

            // There are three outcomes: a response whose session tag reports failure shows that
            // tag's message; a response with at least one voucher adds that voucher; anything
            // else, a null response included, shows the no-vouchers alert.
            if (response != null && !response.SessionTag.IsSuccessFull)
                await ShowMessageAsync(response?.SessionTag);
            else if ((response?.Vouchers?.ESRV_ALTETEC_PendingVoucherResponseItemList?.FirstOrDefault()) != null)
            {
                var itemResponse = response.Vouchers.ESRV_ALTETEC_PendingVoucherResponseItemList.FirstOrDefault();
                // Copies the search inputs onto the voucher, so each item in PendingVouchers
                // carries the definition, lookup key, value and alias that produced it.
                itemResponse.ESRV_ServicePaymentDefinition_Id = DefinitionId;
                itemResponse.ESRV_ServicePaymentDefinitionLookupKey_Id = LookupKey_Id;
                itemResponse.LookupValue = LookupValue;
                itemResponse.ProgrammingAlias = ProgrammingAlias;

                // Only the first voucher of the returned list is added, so each favorite
                // contributes at most one row.
                PendingVouchers.Add(response.Vouchers.ESRV_ALTETEC_PendingVoucherResponseItemList.FirstOrDefault());
                
            }
            else
            {
                await Dialogs.AlertAsync("No se encontraron recibos pendientes");
            }

        }


        public override async Task Init(List<ServicePaymentRecurringByCustomer> Favorites)
        {
            // A null or empty list skips all loading and leaves PendingVouchers empty.
            if (Favorites?.Count > 0)
            {
                // Definitions must load before the loop because every search reads
                // ServicePaymentData.Services.
                await LoadServices();
                FavoriteServices = Favorites;
                // Searches run in order and each is awaited before the next starts; started
                // together, all but the first would meet the IsBusy guard and be skipped.
                foreach (var entity in Favorites)
                {
                    // Both id properties are read with .Value, so a favorite that lacks either id
                    // throws here, outside any try, and stops the remaining searches.
                    await ServiceDefinitionSearchCommandAsync(entity.ServicePaymentRecurringByCustomer_LookupValue, entity.ServicePaymentProcessingEntity_ProgrammingAlias, entity.ESRV_ServicePaymentDefinition_Id_Id.Value, entity.ESRV_ServicePaymentDefinitionLookupKey_Id.Value); ;
                }
            }
        }


        async Task LoadServices()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // The loading dialog is disposed when the block ends, whether the request succeeds
                // or throws.
                using (Dialogs.Loading("Obteniendo Servicios..."))
                {
                    AnalyticsService.TrackEvent("Cargando Tipos de Servicios", new Dictionary<string, string> { { "Method", "ViewModel.LoadServices()" }, });

                    BaseRequest request = new BaseRequest();
                    // If the call throws, ServicePaymentData keeps its earlier value, which is
                    // null on a first load.
                    ServicePaymentData = await _ApiDataService.GetServicePaymentDefinitions(request);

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

            // An alert appears only for a non-null response with a failed session tag; a thrown
            // exception produces no dialog here.
            if (ServicePaymentData != null && !ServicePaymentData.SessionTag.IsSuccessFull)
                Dialogs.Alert(ServicePaymentData.SessionTag.Message);
        }

        /// <summary>
        /// Flips the tapped voucher's Selected flag, and ProcessPaymentTapCommandAsync later
        /// collects the flagged items.
        /// </summary>
        async Task GetSelectedItemsCommandAsync(ServicePaymentResponseItem ListSelectedItems)
        {
            try
            {
                {
                     if (ListSelectedItems.Selected)
                    {
                        ListSelectedItems.Selected = false;
                    }
                    else { ListSelectedItems.Selected = true; }
                }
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
        
        async Task ProcessPaymentTapCommandAsync()
        {
            try
            {
                // Filters the whole PendingVouchers list on the Selected flag set by the item
                // command.
                List<ServicePaymentResponseItem> selectedResponseItems = PendingVouchers.Where((X) => X.Selected == true).ToList();

                // With nothing selected, the command neither navigates nor shows a message.
                if (selectedResponseItems.Count > 0)
                {
                    await NavService.NavigateTo<ServiceMultiplePaymentFavoritePaymentViewModel, List<ServicePaymentResponseItem>>(selectedResponseItems);
                }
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
