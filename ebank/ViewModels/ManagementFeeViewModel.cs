/*
 * Shows a customer's fees filtered by a fee status, for binding by a Xamarin.Forms page. Init runs
 * the first load, which fetches the status types once, selects the one coded "ACT" by default,
 * then requests fees for the selected status. Picking another status later reloads through
 * LoadFeesCommand. IsBusy keeps loads from overlapping: while one runs, new loads are ignored,
 * including the reload the default selection would otherwise start.
 */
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
    public class ManagementFeeViewModel : BaseViewModel
    {
        readonly IApiDataService _ApiDataService;
        private ObservableCollection<CustomerFee> _Fees;
        private ObservableCollection<CustomerFeeStatusType> _StatusType;
        private CustomerFeeStatusType _SelectedStatus;

        public ICommand LoadFeesCommand
        {
            get
            {
                // A new Command is built on every get, so callers do not share one instance.
                return new Command(async () =>
                    await LoadCustomerFees());
            }
        }

        public ManagementFeeViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, Acr.UserDialogs.IUserDialogs dialogs, ebank.DataBase.IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Fees = new ObservableCollection<CustomerFee>();
            _StatusType = new ObservableCollection<CustomerFeeStatusType>();
        }

        public ObservableCollection<CustomerFee> Fees
        {
            get { return _Fees; }
            set
            {
                _Fees = value;
                OnPropertyChanged(nameof(Fees));
            }
        }

        public ObservableCollection<CustomerFeeStatusType> StatusType
        {
            get { return _StatusType; }
            set
            {
                _StatusType = value;
                OnPropertyChanged(nameof(StatusType));
            }
        }

        public CustomerFeeStatusType SelectedStatus
        {
            get { return _SelectedStatus; }
            set
            {
                _SelectedStatus = value;
                OnPropertyChanged(nameof(SelectedStatus));

                // During LoadCustomerFees IsBusy is true, so the default selection made there does
                // not start a second load; that load goes on to fetch fees for the new status
                // itself.
                if (!IsBusy)
                {
                    // A null selection or an Id of 0 stores the value without loading.
                    if ((_SelectedStatus?.MFEE_CustomerFeeStatusType_Id ?? 0) != 0)
                    {
                        LoadFeesCommand.Execute(null);
                    }
                }
            }
        }

        public override async Task Init()
        {
            await LoadCustomerFees();
        }

        private async Task LoadCustomerFees()
        {
            // A call made while another load runs returns at once and does nothing.
            if (IsBusy) return;
            IsBusy = true;
            // The bound collection is emptied in place, so the view clears before the request
            // finishes.
            _Fees.Clear();
            FeeManagementAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Cuotas Colegiatura", new Dictionary<string, string> { { "Method", "ViewModel.LoadCustomerFees()" } });

                    FeeManagementAppRequest request = new FeeManagementAppRequest()
                    {
                        Action = FeeManagementAction.GetStatus,
                    };

                    //Obtener los estados de estado de cuota
                    if (StatusType.Count == 0)
                    {
                        response = await _ApiDataService.FeeManagement(request);
                        if (response.SessionTag.IsSuccessFull)
                        {
                            StatusType = new ObservableCollection<CustomerFeeStatusType>(response.CustomerFeeStatusTypeList);
                            //Escoger por defecto estado ACTIVO
                            if (StatusType.Count > 0)
                            {
                                // If no status has code "ACT", the selection becomes null and the
                                // fee request below sends Id 0.
                                SelectedStatus = StatusType.Where(x => x.CustomerFeeStatusType_Code == "ACT").FirstOrDefault();
                            }
                        }
                    }

                    //Obtener cuotas por estado
                    request = new FeeManagementAppRequest()
                    {
                        Action = FeeManagementAction.GetFeesByStatus,
                        MFEE_CustomerFeeStatusType_Id = SelectedStatus?.MFEE_CustomerFeeStatusType_Id ?? 0
                    };

                    response = await _ApiDataService.FeeManagement(request);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown; response keeps whatever the last completed call
                // returned, or null.
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadCustomerFees()" } });
            }
            finally
            {
                // Reset before the result is applied, so a status change made afterwards can load
                // again.
                IsBusy = false;
            }

            // Fees are replaced only on a successful response; otherwise the session message is
            // shown, or a null tag is passed when no response came back.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                Fees = new ObservableCollection<CustomerFee>(response.MFEE_CustomerFeeList);
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }
    }
}
