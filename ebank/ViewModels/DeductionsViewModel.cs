/*
 * Lists the deduction processes returned by the API and opens the detail of the one tapped. Init
 * calls LoadDeductionProcessAsync, which empties the current list, requests the processes with a
 * plain BaseRequest, and on success replaces Deductions. DeductionTapCommand passes the tapped
 * DeductionProcessDefinition through navigation to DeductionDetailViewModel, where it becomes that
 * page's Init parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;

namespace ebank.ViewModels
{
    public class DeductionsViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<DeductionProcessDefinition> _Deductions;

        #region Constructor
        public DeductionsViewModel(INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Deductions = new ObservableCollection<DeductionProcessDefinition>();
            DeductionTapCommand = new Command<DeductionProcessDefinition>(async (obj) =>
                await DeductionTapCommandSelectedAsync(obj));
        }
        #endregion Constructor

        #region Observable Definition
        public ObservableCollection<DeductionProcessDefinition> Deductions
        {
            get
            {
                return _Deductions;
            }
            set
            {
                _Deductions = value;
                OnPropertyChanged(nameof(Deductions));
            }
        }

        public Command DeductionTapCommand { get; set; }
        #endregion Observable Definition

        #region Privates
        private async Task DeductionTapCommandSelectedAsync(DeductionProcessDefinition obj)
        {
            // The tapped object itself is the navigation parameter, and the detail page loads its
            // lines by that object's process definition id.
            await NavService.NavigateTo<DeductionDetailViewModel, DeductionProcessDefinition>(obj);
        }
        #endregion Privates

        #region BaseViewModel Overrides

        public override async Task Init()
        {
            await LoadDeductionProcessAsync();
        }
        #endregion BaseViewModel Overrides

        private async Task LoadDeductionProcessAsync()
        {
            // Returns at once if a load is already running. IsBusy is reset in the finally block
            // on every path, including the return inside catch.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Clears the list before the request, so after a failed or throwing request the page
            // shows no processes rather than stale ones.
            _Deductions.Clear();

            DeductionsAppResponse deductionsAppResponse = null;
            try
            {
                using (Dialogs.Loading($"Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Deducciones", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.LoadDeductionProcessAsync()" }
                    });

                    BaseRequest br = new BaseRequest();
                    deductionsAppResponse = await _ApiDataService.GetProcessDeductions(br);

                    // On success, a new collection is assigned through the property, giving the
                    // view one change notification for the whole list.
                    if (deductionsAppResponse.SessionTag.IsSuccessFull)
                    {
                        Deductions = 
                            new ObservableCollection<DeductionProcessDefinition>(deductionsAppResponse.ProcessDeductions);
                    }
                    else
                    {
                        await ShowMessageAsync(deductionsAppResponse?.SessionTag, false);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadDeductionProcessAsync()" }
                });
                // The finally block still runs after this return, so IsBusy is cleared on the
                // error path as well.
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
