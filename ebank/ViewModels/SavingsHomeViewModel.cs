/*
 * Builds the savings home menu from the server and routes each menu option to its screen. Init
 * loads the "SAV" category. If the whole category is disabled by schedule, the menu stays empty
 * and an alert explains why. Otherwise each server item becomes a HomeItem whose Action is
 * MenuButtonCommand and whose Option is the page name. When tapped, MenuButtonCommandAsync finds
 * that item again by Option, blocks it if it is disabled by schedule, asks for a token when the
 * item needs one, and then chooses a screen by the option string. IsBusy stops two taps from being
 * handled at once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using GoogleVisionBarCodeScanner;

namespace ebank.ViewModels
{
    public class SavingsHomeViewModel : BaseViewModel
    {
        readonly IApiDataService _ApiDataService;

        private ObservableCollection<HomeItem> _MenuItems;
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

        public SavingsHomeViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _MenuItems = new ObservableCollection<HomeItem>();
            MenuButtonCommand = new Command<string>(async (obj) => await MenuButtonCommandAsync(obj));
        }

        /// <summary>
        /// The finally block resets IsBusy on every exit path, including the early returns for a
        /// disabled option, a failed token check, and each navigation.
        /// </summary>
        private async Task MenuButtonCommandAsync(string option)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                // If several items share the same Option, only the first one's schedule and token
                // settings are applied.
                var menu = MenuItems.Where(x => x.Option == option).FirstOrDefault();
                // The item's own observation text is used as the alert when it is present;
                // otherwise a generic message is shown.
                if (menu != null && menu.IsDisabledBySchedule)
                {
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(menu.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : menu.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente",
                    });
                    return;
                }
                // An option the menu does not contain returns silently here and never reaches the
                // default case below. For a known item, any token result other than Valid also
                // stops the action without a further message.
                if (menu == null || (await ValidateToken(menu.ERP_MenuItem_TokenRequired)) != Models.Enum.TokenResult.Valid)
                    return;

                // These strings must match the PageName values the server sends for the "SAV"
                // category. Viewing accounts is pushed as a normal page, while the account actions
                // open as modals.
                switch (option)
                {
                    case "VIEWSAV":
                        await NavService.NavigateTo<SavingsAccountsViewModel>();
                        return;
                    case "NEWSAV":
                        await NavService.NavigateModalTo<NewSavingsAccountsViewModel>();
                        return;
                    case "CHANGESAV":
                        await NavService.NavigateModalTo<ChangeSavingsAccountsViewModel>();
                        return;
                    case "TRANSFERSAV":
                        await NavService.NavigateModalTo<TransferSavingsAccountsViewModel>();
                        return;
                    case "WITHDRAWALSAV":
                        await NavService.NavigateModalTo<WithdrawalSavingsAccountsViewModel>();
                        return;
                    // On any platform value other than "HUAWEI", the app asks for barcode scanner
                    // permission and opens the camera scanner. On "HUAWEI" the case breaks out to
                    // the navigation after the switch.
                    case "GIFTCARD":
                        if (Data.AppVersionInfo.ServerApplicationVersion_Platform != "HUAWEI")
                        {
                            await GoogleVisionBarCodeScanner.Methods.AskForRequiredPermission();
                            await NavService.NavigateTo<ReadGiftCardScannerXFViewModel>();
                            return;
                        }
                        break;
                    default:
                        await Dialogs.AlertAsync(new AlertConfig
                        {
                            Message = "Opción No Existe. Consulte con el administrador del sistema",
                            OkText = "Aceptar",
                            Title = "Mensaje Importante",
                        });
                        return;
                }
                // Reached only by the gift card option on the "HUAWEI" platform, because every
                // other case returns before this line.
                await NavService.NavigateTo<ReadGiftCardViewModel>();
            }
            finally
            {
                IsBusy = false;
            }
        }

        #region Init VM
        public async override Task Init()
        {
            await LoadMenuItems();
        }
        #endregion

        private async Task LoadMenuItems()
        {
            // Success alone is not enough: a missing Category leaves MenuItems as it was.
            var response = await _ApiDataService.GetMenuCategoryItems(new MenuAppRequest { Category = "SAV" });
            if (response.SessionTag.IsSuccessFull && response.Category != null)
            {
                if (response.Category.IsDisabledBySchedule)
                {
                    MenuItems = new ObservableCollection<HomeItem>();
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(response.Category.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : response.Category.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente",
                    });
                }
                else
                {
                    // A new collection is created instead of clearing the old one, so repeated
                    // Init calls do not duplicate items. A null item list leaves the menu empty.
                    MenuItems = new ObservableCollection<HomeItem>();
                    if (response.Category.MenuItems != null)
                    {
                        foreach (ebank.Models.Base.MenuItem item in response.Category.MenuItems)
                        {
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
                                ERP_MenuItem_Obs = item.ERP_MenuItem_Obs,
                            });
                        }
                    }
                }
            }
        }

    }
}
