/*
 * Shows the detail lines of one deduction process received on navigation, together with two
 * totals. Init with a parameter stores the process in Deduction and then loads its lines from the
 * API, keyed by the process definition id. On success, DeductionsDetail is replaced, and
 * TotalRequested and TotalCollected are recomputed from the same response.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.DataBase;

namespace ebank.ViewModels
{
    public class DeductionDetailViewModel : BaseViewModel<DeductionProcessDefinition>
    {
        private readonly IApiDataService _ApiDataService;
        private DeductionProcessDefinition _Deduction;
        private ObservableCollection<DeductionsProcessDetail> _DeductionsDetail;
        private decimal _TotalCollected;
        private decimal _TotalRequested;

        #region Constructor
        public DeductionDetailViewModel(INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // Starts with empty instances so bindings read non-null objects before Init supplies
            // the real process.
            _Deduction = new DeductionProcessDefinition();
            _DeductionsDetail = new ObservableCollection<DeductionsProcessDetail>();
        }
        #endregion Constructor

        #region Observable Definition 

        public DeductionProcessDefinition Deduction
        {
            get
            {
                return _Deduction;
            }
            set
            {
                _Deduction = value;
                OnPropertyChanged(nameof(Deduction));
            }
        }

        public decimal TotalRequested
        {
            get
            {
                return _TotalRequested;
            }
            set
            {
                _TotalRequested = value;
                OnPropertyChanged(nameof(TotalRequested));
            }
        }

        public decimal TotalCollected
        {
            get
            {
                return _TotalCollected;
            }
            set
            {
                _TotalCollected = value;
                OnPropertyChanged(nameof(TotalCollected));
            }
        }

        public ObservableCollection<DeductionsProcessDetail> DeductionsDetail
        {
            get
            {
                return _DeductionsDetail;
            }
            set
            {
                _DeductionsDetail = value;
                OnPropertyChanged(nameof(DeductionsDetail));
            }
        }
        #endregion Observable Definition

        #region BaseViewModel Overrides
        /// <summary>
        /// The parameterless Init loads nothing; data arrives only through the typed overload
        /// below.
        /// </summary>
        public override async Task Init()
        {
        }

        public override async Task Init(DeductionProcessDefinition parameter)
        {
            Deduction = parameter;
            await LoadDeductionsDetailAsync();
        }
        #endregion BaseViewModel Overrides

        /// <summary>
        /// Returns at once if a load is already running. IsBusy is reset in the finally block even
        /// when the request throws.
        /// </summary>
        private async Task LoadDeductionsDetailAsync()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Stays null when the request throws. The method then returns after the finally block
            // and leaves the previous lines and totals in place.
            DeductionsDetailAppResponse deductionsDetailAppResponse = null;
            try
            {
                using (Dialogs.Loading($"Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Detalle de Deducciones", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.LoadDeductionsDetailAsync()" }
                    });

                    ProcessDeductionAppRequest par = new ProcessDeductionAppRequest();
                    par.DEDU_ProcessDefinition_Id = Deduction.DEDU_ProcessDefinition_Id;
                    deductionsDetailAppResponse = await _ApiDataService.GetProcessDeductionDetail(par);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadDeductionsDetailAsync()" }
                });
            }
            finally
            {
                IsBusy = false;
            }

            if (deductionsDetailAppResponse == null)
            {
                return;
            }

            if (deductionsDetailAppResponse.SessionTag.IsSuccessFull)
            {
                // Assigns a whole new collection through the property, so the view gets a single
                // property change for the full list instead of one event per line.
                ObservableCollection<DeductionsProcessDetail> deductionsProcessDetails = 
                    new ObservableCollection<DeductionsProcessDetail>(
                        deductionsDetailAppResponse.DeductionsDetail);
                DeductionsDetail = deductionsProcessDetails;

                // Counts CantiadaSolicitada only for lines whose ProcessDetail_PercentageorAmount
                // equals "M". For example, lines marked "M" with 100, another value with 5, and
                // "M" with 50 give 150. An empty list gives 0.
                TotalRequested = deductionsDetailAppResponse.DeductionsDetail
                    .Where(x => x.ProcessDetail_PercentageorAmount == "M")
                    .Sum(x => x.CantiadaSolicitada);

                // Uses a separate flag, IncludeInTotalAmount, and a separate amount,
                // CantidadDeducida. A line can therefore count toward one total and not the other.
                TotalCollected = deductionsDetailAppResponse.DeductionsDetail
                    .Where(x => x.IncludeInTotalAmount)
                    .Sum(x => x.CantidadDeducida);
            }
            else
            {
                // Shows the session tag's failure message to the user.
                await ShowMessageAsync(deductionsDetailAppResponse?.SessionTag, false);
            }
        }
    }
}
