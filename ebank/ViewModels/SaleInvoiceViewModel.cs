/*
 * Lists sale invoices from a recent span of days and shows one invoice's detail in a popup. Init
 * and SearchCommand load the list with the current Days value, replacing SaleInvoices on success.
 * Tapping an invoice fetches its detail text and opens a popup page bound to this view model,
 * whose OnCloseInvoiceCommand dismisses it. Both loads share IsBusy, so a call made while another
 * runs returns at once.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using ebank.Views.CustomControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class SaleInvoiceViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<SaleInvoice> _SaleInvoices;
        private int _Days;

        #region [  Comandos  ]
        /// <summary>
        /// Expression-bodied, so every read of the property builds a new Command; each one runs a
        /// fresh invoice load.
        /// </summary>
        public ICommand SearchCommand => new Command(async () => await LoadInvoicesAsync());
        #endregion

        public SaleInvoiceViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            // A 30-day span is sent with each list request until the view changes Days.
            _Days = 30;
            _SaleInvoices = new ObservableCollection<SaleInvoice>();

            ViewInvoiceTapCommand = new Command<SaleInvoice>(async (obj) => await ViewInvoiceTapCommandAsync(obj));
            OnCloseInvoiceCommand = new Command(async (obj) => await CloseInvoiceTapCommandAsync());
        }

        async Task CloseInvoiceTapCommandAsync()
        {
            // Pops every page on the popup stack, not only the invoice popup.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
        }

        #region [  Propiedades  ]
        public ObservableCollection<SaleInvoice> SaleInvoices
        {
            get { return _SaleInvoices; }
            set
            {
                _SaleInvoices = value;
                OnPropertyChanged(nameof(SaleInvoices));
            }
        }

        public int Days
        {
            get { return _Days; }
            set
            {
                _Days = value;
                OnPropertyChanged(nameof(Days));
            }
        }
        #endregion
        #region [  Comandos  ]

        public Command ViewInvoiceTapCommand { get; set; }
        public Command OnCloseInvoiceCommand { get; set; }
        #endregion

        #region [  Implementación de Comandos  ]

        async Task ViewInvoiceTapCommandAsync(SaleInvoice obj)
        {
            // The detail is fetched before the popup is built; a missing invoice ID is sent as 0,
            // and a skipped or failed load gives an empty string, with which the popup still
            // opens. Binding the popup to this view model lets it reach OnCloseInvoiceCommand.
            var vcl = new PopupInvoicePage(await LoadDetailAsync(obj.SALE_Invoice_Id ?? 0)) { BindingContext = this };
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(vcl);

        }

        #endregion

        public override async Task Init()
        {
            await LoadInvoicesAsync();
        }

        #region [  Métodos Privados  ]
        async Task LoadInvoicesAsync()
        {
            // The list is cleared only after this busy check, so a skipped call keeps the shown
            // invoices; past it, a failed reply or an exception leaves the list empty.
            if (IsBusy) return;

            IsBusy = true;

            /*  Limpiamos la lista de Facturas  */
            _SaleInvoices.Clear();

            SaleAppRequest rqSal = null;
            SaleAppResponse vclRes = null;
            try
            {
                using (Dialogs.Loading("Cargando...", null, null, true, null))
                {
                    #region [  Analytics  ]

                    AnalyticsService.TrackEvent(
                        "Cargando Facturas",
                        new Dictionary<string, string>()
                        {
                        { "Method",  "ViewModel.LoadInvoicesAsync()"}
                        });
                    #endregion

                    rqSal = new SaleAppRequest
                    {
                        Action = SaleAction.GetInvoices,
                        Days = _Days
                    };
                    vclRes = await _ApiDataService.SaleInvoice(rqSal);
                    if (vclRes.SessionTag.IsSuccessFull)
                    {
                        // Replacing the collection rather than adding items raises one
                        // PropertyChanged for the whole new list.
                        SaleInvoices = new ObservableCollection<SaleInvoice>(vclRes.SaleInvoiceList);
                    }
                    else
                    {
                        // A failed reply shows its session message; exceptions in the catch below
                        // are only logged.
                        await ShowMessageAsync(vclRes?.SessionTag, false);
                    }
                }
            }
            #region [  Exceptions  ]
            catch (Exception vclEx)
            {
                AnalyticsService.TrackError(
                    vclEx,
                    new Dictionary<string, string>()
                    {
                        { "Method", "ViewModel.LoadInvoicesAsync()" }
                    });
            }
            #endregion
            finally { IsBusy = false; }

        }

        async Task<string> LoadDetailAsync(long pvnInvoiceID)
        {
            // Starts empty and comes back unchanged when a call is already busy, the reply fails
            // or an exception is caught.
            string vlcResult = string.Empty;

            if (IsBusy) return vlcResult;

            IsBusy = true;

            SaleAppRequest rqSal = null;
            SaleAppResponse vclRes = null;
            try
            {
                using (Dialogs.Loading("Un momento...", null, null, true, null))
                {
                    #region [  Analytics  ]

                    AnalyticsService.TrackEvent(
                        "Cargando ",
                        new Dictionary<string, string>()
                        {
                        { "Method",  "ViewModel.LoadDetailAsync()"}
                        });
                    #endregion

                    rqSal = new SaleAppRequest
                    {
                        Action = SaleAction.GetInvoiceDetail,
                        SALE_Invoice_Id = pvnInvoiceID
                    };
                    vclRes = await _ApiDataService.SaleInvoice(rqSal);
                    if (vclRes.SessionTag.IsSuccessFull)
                    {
                        // The whole detail arrives as the single InvoiceData string, which the
                        // popup receives as is.
                        vlcResult = vclRes.InvoiceData;
                    }
                    else
                    {
                        await ShowMessageAsync(vclRes?.SessionTag, false);
                    }
                }
            }
            #region [  Exceptions  ]
            catch (Exception vclEx)
            {
                AnalyticsService.TrackError(
                    vclEx,
                    new Dictionary<string, string>()
                    {
                        { "Method", "ViewModel.LoadInvoicesAsync()" }
                    });
            }
            #endregion
            finally { IsBusy = false; }

            return vlcResult;
        }
        #endregion
    }
}
