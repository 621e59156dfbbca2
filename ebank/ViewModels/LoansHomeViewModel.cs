/*
 * Builds the loans menu from server data and routes taps on its entries. Init calls LoadMenuItems,
 * which requests the LOAN category and turns each returned entry into a HomeItem. Each HomeItem's
 * Action is the shared MenuButtonCommand and its Option is the entry's page name. On a tap,
 * MenuButtonCommandAsync finds the option again in MenuItems, blocks schedule-disabled entries
 * with an alert and checks the entry's token requirement through ValidateToken. It then maps the
 * option string to the view model to navigate to.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Services;
using ebank.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class LoansHomeViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<HomeItem> _MenuItems;
        public LoansHomeViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _MenuItems = new ObservableCollection<HomeItem>();
            // One command serves every menu entry. It expects the tapped entry's option string as
            // its parameter.
            MenuButtonCommand = new Command<string>(async (string obj) => await MenuButtonCommandAsync(obj));
        }

        public ObservableCollection<HomeItem> MenuItems
        {
            get => _MenuItems;
            set
            {
                _MenuItems = value;
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        public Command MenuButtonCommand { get; set; }

        private async Task MenuButtonCommandAsync(string option)
        {
            // Taps that arrive while a tap is being handled are ignored. The finally block clears
            // IsBusy on every return path, including the early ones.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // The lookup takes the first entry with that option. An option missing from the
                // current menu gives null.
                var item = MenuItems.Where(x => x.Option == option).FirstOrDefault();

                // A schedule-disabled entry shows its own observation text, or a default message
                // when that text is null or empty, and is not navigated to.
                if (item != null && item.IsDisabledBySchedule)
                {
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(item.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : item.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });
                    return;
                }

                // A missing entry, or a token result other than Valid, ends the tap here with no
                // further message from this method. ValidateToken receives the entry's
                // token-required flag.
                if (item == null || await ValidateToken(item.ERP_MenuItem_TokenRequired) != Models.Enum.TokenResult.Valid)
                {
                    return;
                }

                // The switch compares the raw option string, so server page names must match these
                // cases exactly. An entry that passed the checks but has any other page name gets
                // the default alert.
                switch (option)
                {
                    case "VIEWLOANS":
                        await NavService.NavigateTo<LoanOperationViewModel>();
                        break;
                    case "CREATELOANA":
                        await NavService.NavigateTo<LoanaAvailableAmountsViewModel>();
                        break;
                    case "LOANCALC":
                        await NavService.NavigateTo<LoanCalculatorViewModel>();
                        break;
                    case "LOANPAY":
                        await NavService.NavigateTo<LoanOperationForPaymentViewModel>();
                        break;
                    default:
                        await Dialogs.AlertAsync(new AlertConfig
                        {
                            Message = "Opción No Existe. Consulte con el administrador del sistema",
                            OkText = "Aceptar",
                            Title = "Mensaje Importante"
                        });
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override async Task Init()
        {
            await LoadMenuItems();
        }
        private async Task LoadMenuItems()
        {
            // The service call is not inside a try/catch, so an exception from it reaches the
            // caller of Init.
            var response = await _ApiDataService.GetMenuCategoryItems(new MenuAppRequest { Category = "LOAN" });
            // A failed response or a null category leaves MenuItems as it was before the call.
            if (response.SessionTag.IsSuccessFull && response.Category != null)
            {
                if (response.Category.IsDisabledBySchedule)
                {
                    // A schedule-disabled category empties the menu before the alert, so no
                    // entries from an earlier load remain on screen.
                    MenuItems = new ObservableCollection<HomeItem>();
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(response.Category.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : response.Category.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });
                    return;
                }
                // The new collection is assigned before the entries are added, so the binding
                // switches to it and then sees each addition. A null item list leaves the menu
                // empty.
                MenuItems = new ObservableCollection<HomeItem>();
                if (response.Category.MenuItems != null)
                {
                    foreach (var item in response.Category.MenuItems)
                    {
                        // Title becomes Name and PageName becomes Option, the key
                        // MenuButtonCommandAsync matches on. The other fields are copied
                        // unchanged, and every item shares MenuButtonCommand as its Action.
                        MenuItems.Add(new HomeItem
                        {
                            Action = MenuButtonCommand,
                            ERP_MenuItem_IsNewIndicator = item.ERP_MenuItem_IsNewIndicator,
                            ERP_MenuItem_CustomIcon = item.ERP_MenuItem_CustomIcon,
                            Name = item.Title,
                            Option = item.PageName,
                            ERP_MenuItem_Order = item.ERP_MenuItem_Order,
                            ERP_MenuItem_Status = item.ERP_MenuItem_Status,
                            ERP_MenuItem_TokenRequired = item.ERP_MenuItem_TokenRequired,
                            ERP_MenuItem_Url = item.ERP_MenuItem_Url,
                            IsDisabledBySchedule = item.IsDisabledBySchedule,
                            ERP_MenuItem_Obs=item.ERP_MenuItem_Obs
                        });
                    }
                }
            }
        }
    }
}
