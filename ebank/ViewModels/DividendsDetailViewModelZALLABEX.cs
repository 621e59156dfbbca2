/*
 * Loads and displays one dividend distribution process, handed over by DividendsProcessViewModel
 * when the app package name contains a particular marker. Init(parameter) stores the process, then
 * two API requests keyed by its process id fetch the general info and, if enabled, the monthly
 * calculation breakdown. Results are applied after the busy flag is cleared, and a note popup
 * bound to this view model may follow.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views.CustomControls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class DividendsDetailViewModelZALLABEX : BaseViewModel<CustomerDividends>
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<DividendsMonthlyDistribution> _CustomerDividendsDetail;
        private CustomerDividends _DividendProcess;
        /// <summary>
        /// Bound by the note popup, which receives this instance as its binding context; it pops
        /// every open popup.
        /// </summary>
        public Command OnCloseInvoiceCommand { get; set; }

        private DividendsGeneralInfo _GeneralInfo;

        public DividendsDetailViewModelZALLABEX(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // Initialized with empty instances so the page has non-null values to bind before data
            // arrives.
            _DividendProcess = new CustomerDividends();
            _GeneralInfo = new DividendsGeneralInfo();
            _CustomerDividendsDetail = new ObservableCollection<DividendsMonthlyDistribution>();
            OnCloseInvoiceCommand = new Command(async () =>
            {
                await OnCloseInvoiceCommandAction();
            });
        }

        public CustomerDividends DividendProcess
        {
            get => _DividendProcess;
            set
            {
                _DividendProcess = value;
                OnPropertyChanged(nameof(DividendProcess));
            }
        }
        public ObservableCollection<DividendsMonthlyDistribution> CustomerDividendsDetail
        {
            get => _CustomerDividendsDetail;
            set
            {
                _CustomerDividendsDetail = value;
                OnPropertyChanged(nameof(CustomerDividendsDetail));
            }
        }

        public DividendsGeneralInfo GeneralInfo
        {
            get => _GeneralInfo;
            set
            {
                _GeneralInfo = value;
                OnPropertyChanged(nameof(GeneralInfo));
            }
        }

        public override async Task Init()
        {

        }

        /// <summary>
        /// Order matters: LoadDividendsDetail reads DIVI_DistributionProcess_Id and the show-detail
        /// flag from DividendProcess, so it is assigned first.
        /// </summary>
        public override async Task Init(CustomerDividends parameter)
        {
            DividendProcess = parameter;
            await LoadDividendsDetail();
        }

        private async Task OnCloseInvoiceCommandAction()
        {
            // Removes the whole popup stack with animation, not only the note page.
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        private async Task LoadDividendsDetail()
        {
            // A second call while loading returns here, skipping both requests and the popup.
            if (IsBusy) return;

            IsBusy = true;
            DividendsAppResponse dividendsResponse = null;
            DividendsAppResponse dividendsGeneralResponse = null;
            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Detalle", new System.Collections.Generic.Dictionary<string, string> { { "Method", "ViewModel.LoadDividendsDetail()" } });
                    var request = new DividendsAppRequest() { DIVI_DistributionProcess_Id = DividendProcess.DIVI_DistributionProcess_Id };
                    // GetValueOrDefault(0) maps a missing flag to 0. A null or a 2 skips the
                    // breakdown request; only 1 triggers it.
                    if (DividendProcess.DividendOnlineServiceDefinition_ShowCalculationDetail.GetValueOrDefault(0) == 1)
                    {
                        dividendsResponse = await _ApiDataService.GetCustomerDividendsDetailInfo(request);
                    }
                    // General info is requested even when the breakdown is skipped.
                    dividendsGeneralResponse = await _ApiDataService.GetDividendsGeneralInfo(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "Method", "ViewModel.LoadDividendsDetail()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // A null response means the call was skipped or threw, and in both cases nothing is
            // shown for it. An unsuccessful session tag is passed to ShowMessageAsync instead of
            // updating the list.
            if (dividendsResponse != null)
            {
                if (dividendsResponse.SessionTag.IsSuccessFull)
                {
                    CustomerDividendsDetail = new ObservableCollection<DividendsMonthlyDistribution>(dividendsResponse.CustomerDividendsDetail);
                }
                else
                {
                    await ShowMessageAsync(dividendsResponse?.SessionTag);
                }
            }

            if (dividendsGeneralResponse != null)
            {
                if (dividendsGeneralResponse.SessionTag.IsSuccessFull)
                {
                    GeneralInfo = dividendsGeneralResponse.GeneralInfo;
                }
                else
                {
                    await ShowMessageAsync(dividendsGeneralResponse?.SessionTag);
                }
            }


            // Runs after both responses are handled, so any error messages are awaited before the
            // popup is pushed. Any non-empty note triggers it.
            if (!string.IsNullOrEmpty(DividendProcess.DividendOnlineServiceDefinition_Note01))
            {
                PopupInvoicePage page1 = new PopupInvoicePage(DividendProcess.DividendOnlineServiceDefinition_Note01);
                page1.BindingContext = this;
                await PopupNavigation.Instance.PushAsync(page1, true);
            }
        }

    }
}
