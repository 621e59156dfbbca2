/*
 * Loads the suppliers the user has a business relationship with, filters them by free text, and
 * opens a chosen supplier's WhatsApp chat, email composer or product catalog. Init calls
 * LoadSuppliers, which fills the bound Suppliers collection and keeps a copy in _AllSuppliers.
 * SearchCommand filters that copy, so each search starts again from the full loaded list rather
 * than from the last result. Each contact command receives the tapped BusinessSupplier as its
 * parameter. Contact failures are shown to the user as alerts; load and search failures are only
 * sent to analytics.
 */
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ebank.Models.Base;
using ebank.DataBase;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System;

namespace ebank.ViewModels
{
    /// <summary>
    /// Suppliers is the collection the view shows, and _AllSuppliers is the unfiltered snapshot
    /// taken after a successful load.
    /// </summary>
    public class ECommerceSuppliersViewModel : BaseViewModel
    {
        private string _SearchValue;
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<BusinessSupplier> _Suppliers;
        /// <summary>
        /// Stays null until a load succeeds, so a search run before that throws inside
        /// SearchCommand, and the exception is only tracked.
        /// </summary>
        private List<BusinessSupplier> _AllSuppliers;
        public string SearchValue
        {
            get => _SearchValue;
            set
            {
                _SearchValue = value;
                OnPropertyChanged(nameof(SearchValue));
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read, so the view holds whichever instance it
        /// read when it bound.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // A supplier matches when SearchValue occurs, ignoring case, anywhere in
                        // its full name or its relationship note; for example "mar" matches a name
                        // containing "Marina". A null SearchValue or a null field makes IndexOf or
                        // the member access throw, and the catch below only logs it.
                        var results = _AllSuppliers.Where(x => x.Server_FullName.IndexOf(SearchValue, StringComparison.InvariantCultureIgnoreCase) != -1
                        || x.SupplierRelationship_Obs.IndexOf(SearchValue, StringComparison.InvariantCultureIgnoreCase) != -1);
                        // The list is replaced only when there is at least one match; otherwise
                        // the current list stays on screen.
                        if (results != null && results.Count() > 0)
                        {
                            Suppliers.Clear();
                            // The setter raises PropertyChanged, so bound views switch to the
                            // filtered collection.
                            Suppliers = new ObservableCollection<BusinessSupplier>(results);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Search errors are only logged, and the user sees no message.
                        AnalyticsService.TrackError(ex, new Dictionary<string, string>
                        {
                            { "Method", "ECommerceSuppliersViewModel.SearchCommand()" },
                        });
                    }
                }
                );
            }
        }

        public ICommand WhatsAppCommand
        {
            get
            {
                return new Command<BusinessSupplier>(async (obj) =>
                {
                    try
                    {
                        // The deep link carries the supplier's WhatsApp number and a prefilled
                        // text made from the app version name and the user name.
                        string uri = $"whatsapp://send?phone={obj.ServerCustomer_WhatsappNumber}&text=GARTELIN Payment Services - " + Data.AppVersionInfo.ServerApplicationVersion_Name + " -  " + Data.UserInfo.UserName;
                        // TryOpenAsync returns false when no installed app can handle the whatsapp
                        // scheme, and the user is then shown the alert below.
                        bool wp = await Launcher.TryOpenAsync(new Uri(uri));
                        if (!wp)
                        {
                            await Dialogs.AlertAsync(new AlertConfig()
                            {
                                Message = $"No se pudo abrir WhatsApp con el Chat #{obj.ServerCustomer_WhatsappNumber} ",
                                OkText = "Aceptar",
                                Title = "WhatsApp"
                            });
                        }
                        else
                        {
                            await Launcher.OpenAsync(new Uri(uri));
                        }
                    }
                    catch
                    {
                        // Any exception, for example from an invalid URI, shows the same alert as
                        // the false result above.
                        await Dialogs.AlertAsync(new AlertConfig()
                        {
                            Message = $"No se pudo abrir WhatsApp con el Chat #{obj.ServerCustomer_WhatsappNumber} ",
                            OkText = "Aceptar",
                            Title = "WhatsApp"
                        });
                    }
                }
                );
            }
        }

        public ICommand EmailCommand
        {
            get
            {
                return new Command<BusinessSupplier>(async (obj) =>
                {

                    try
                    {
                        // The message is addressed only to the supplier's address for final
                        // customers, with the same subject pattern as the WhatsApp text and an
                        // empty body.
                        var message = new EmailMessage
                        {
                            Subject = "GARTELIN Payment Services - " + Data.AppVersionInfo.ServerApplicationVersion_Name + "  -  " + Data.UserInfo.UserName,
                            Body = "",
                            To = new List<string> { obj.ServerCustomer_EmailToFinalCustomers },
                        };
                        // ComposeAsync opens the device's mail composer with these fields
                        // prefilled.
                        await Email.ComposeAsync(message);
                    }
                    catch (FeatureNotSupportedException fbsEx)
                    {
                        // FeatureNotSupportedException means the device cannot compose email; the
                        // general catch below shows the same alert for any other failure.
                        await Dialogs.AlertAsync(new AlertConfig()
                        {
                            Message = $"No se pudo abrir la aplicación prederminada para enviar correos",
                            OkText = "Aceptar",
                            Title = "e-Mail"
                        });
                    }
                    catch (System.Exception ex)
                    {
                        await Dialogs.AlertAsync(new AlertConfig()
                        {
                            Message = $"No se pudo abrir la aplicación prederminada para enviar correos",
                            OkText = "Aceptar",
                            Title = "e-Mail"
                        });
                    }

                }
                );
            }
        }

        public ICommand WebCommand
        {
            get
            {
                return new Command<BusinessSupplier>(async (obj) =>
                {

                    try
                    {
                        var message = new EmailMessage
                        {
                            Subject = "GARTELIN Payment Services - " + Data.AppVersionInfo.ServerApplicationVersion_Name + "  -  " + Data.UserInfo.UserName,
                            Body = "",
                            To = new List<string> { obj.Customer_ProductCatalogLink },
                        };

                        // A null or malformed catalog link makes the Uri constructor throw, and
                        // the general catch below handles it.
                        await Launcher.OpenAsync(new Uri(obj.Customer_ProductCatalogLink));
                    }
                    catch (FeatureNotSupportedException fbsEx)
                    {
                        await Dialogs.AlertAsync(new AlertConfig()
                        {
                            Message = "No se pudo abrir el navegador",
                            OkText = "Aceptar",
                            Title = "web"
                        });
                    }
                    catch (System.Exception ex)
                    {
                        await Dialogs.AlertAsync(new AlertConfig()
                        {
                            Message = $"No se pudo abrir el navegador",
                            OkText = "Aceptar",
                            Title = "web"
                        });
                    }
                }
                );
            }
        }

        /// <summary>
        /// _Suppliers starts as an empty collection, so bindings have a list before Init runs.
        /// </summary>
        public ECommerceSuppliersViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _Suppliers = new ObservableCollection<BusinessSupplier>();
        }

        public ObservableCollection<BusinessSupplier> Suppliers
        {
            get
            {
                return _Suppliers;
            }
            set
            {
                _Suppliers = value;
                OnPropertyChanged(nameof(Suppliers));
            }
        }

        /// <summary>
        /// Reloads from the server every time the page calls Init.
        /// </summary>
        public override async Task Init()
        {
            await LoadSuppliers();
        }
        /// <summary>
        /// Only one load runs at a time: a call made while IsBusy is set returns at once.
        /// </summary>
        private async Task LoadSuppliers()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // The visible list is emptied first, so a failed load leaves it empty.
            _Suppliers.Clear();
            SupplierRelationshipAppResponse mResponse = null;
            var Request = new BaseRequest();
            try
            {
                // The loading dialog stays up only while the request is awaited; disposing it
                // hides the dialog.
                using (Dialogs.Loading("Cargando...", null, null, true, null))
                {
                    AnalyticsService.TrackEvent("Cargando proveedores", new Dictionary<string, string>
                    {
                        { "Method", "ViewModel.LoadSuppliers()" },
                    });

                    mResponse = await _ApiDataService.B2BSupplierRelationship(Request);
                }
            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string>
                {
                    { "Method", "ViewModel.LoadSuppliers()" },
                });
            }
            finally
            {
                // IsBusy is cleared before the result is processed, so the message dialog below is
                // shown after the flag is reset.
                IsBusy = false;
            }

            // mResponse stays null when the call threw, and in that case ShowMessageAsync receives
            // a null tag.
            if (mResponse != null && mResponse.SessionTag.IsSuccessFull)
            {
                // Suppliers are added in ascending ServerCustomer_Order.
                foreach (var item in mResponse.Suppliers.OrderBy(x => x.ServerCustomer_Order))
                {
                    // Relative combination follows Uri rules: if BaseUri's path does not end in
                    // '/', its last segment is replaced. A supplier with id 42 gets a logo URL
                    // ending in "api/Customer/GetSupplierLogo/42".
                    Uri ServerUri = new Uri(_ApiDataService.BaseUri, $"api/Customer/GetSupplierLogo");
                    item.LogoImageUrl = ServerUri.ToString() + $"/{item.B2BS_Customer_Id}";
                    Suppliers.Add(item);
                }
                // This snapshot is the source for every later search.
                _AllSuppliers = Suppliers.ToList();
            }
            else
            {
                await ShowMessageAsync(mResponse?.SessionTag, false);
            }
        }
    }
}
