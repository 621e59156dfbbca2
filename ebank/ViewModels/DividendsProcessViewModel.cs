/*
 * Lists the customer's dividend distribution processes and opens the detail for a tapped one. Init
 * loads the list through one API call. The tap command passes the selected process as the
 * navigation parameter to one of two detail view models, chosen by the app package name.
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
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class DividendsProcessViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<CustomerDividends> _Dividends;

        public DividendsProcessViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Dividends = new ObservableCollection<CustomerDividends>();
            DividendsTapCommand = new Command<CustomerDividends>(async (obj) => {
                await DividendsTapCommandSelectedAsync(obj);
            });
        }

        public ObservableCollection<CustomerDividends> Dividends
        {
            get => _Dividends;
            set
            {
                _Dividends = value;
                OnPropertyChanged(nameof(Dividends));
            }
        }

        public Command DividendsTapCommand { get; set; }

        private async Task DividendsTapCommandSelectedAsync(CustomerDividends obj)
        {
            
            // Case-sensitive substring check on the installed package name. Matching builds go to
            // the suffixed detail view model and all others to DividendsDetailViewModel; both
            // receive the same CustomerDividends object.
            if (Xamarin.Essentials.AppInfo.PackageName.Contains("zallabex"))
            {
                await NavService.NavigateTo<DividendsDetailViewModelZALLABEX, CustomerDividends>(obj);
            }
            else
            {
                await NavService.NavigateTo<DividendsDetailViewModel, CustomerDividends>(obj);
            }
        }

        public override async Task Init()
        {
            await LoadDividendsProcessAsync();
        }

        private async Task LoadDividendsProcessAsync()
        {
            if (IsBusy) return;
            IsBusy = true;

            // Clears the current collection before the request, so on failure or exception the
            // list stays empty rather than showing stale processes.
            _Dividends.Clear();
            DividendsAppResponse response = null;
            try
            {
                using (Dialogs.Loading("Cargando..."))
                {
                    AnalyticsService.TrackEvent("Cargando Procesos", new System.Collections.Generic.Dictionary<string, string> { { "Method", "ViewModel.LoadDividendsProcessAsync()" } });
                    var request = new BaseRequest();
                    response = await _ApiDataService.GetCustomerDividends(request);
                    // On success the bound collection is replaced by a new one and the method
                    // returns; the finally block still resets IsBusy.
                    if (response.SessionTag.IsSuccessFull)
                    {
                        Dividends = new ObservableCollection<CustomerDividends>(response.DividendsProcess);
                        return;
                    }
                    // Awaited inside the using block, so the message is shown before the loading
                    // dialog is disposed.
                    await ShowMessageAsync(response?.SessionTag);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "Method", "ViewModel.LoadDividendsProcessAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
