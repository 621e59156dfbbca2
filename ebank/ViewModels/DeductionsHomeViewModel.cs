/*
 * Builds the deductions menu from the API's "DEDU" menu category and routes taps on its items.
 * Init calls LoadMenuItems, which either empties the menu and shows the category's schedule
 * message, or fills MenuItems with one HomeItem per server item, each bound to MenuButtonCommand.
 * A tap passes a string that is matched against HomeItem.Option. The handler blocks items disabled
 * by schedule, checks the token requirement through ValidateToken, and navigates only for
 * "VIEWDEDUCTIONS". IsBusy keeps a second tap from running while one is being handled.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Xamarin.Forms;
using ebank.DataBase;

namespace ebank.ViewModels
{
    public class DeductionsHomeViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;
        private ObservableCollection<HomeItem> _MenuItems;

        #region Constructor
        public DeductionsHomeViewModel(INavService navService, IApiDataService apiDataService,
            IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService,
            AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _MenuItems = new ObservableCollection<HomeItem>();
            // The string parameter is looked up in MenuItems by Option, which LoadMenuItems copies
            // from the server item's PageName.
            MenuButtonCommand = new Command<string>(async (obj) =>
                await MenuButtonCommandAsync(obj));
        }
        #endregion Constructor

        #region Observable Definition
        public ObservableCollection<HomeItem> MenuItems
        {
            get
            {
                return _MenuItems;
            }
            set
            {
                _MenuItems = value;
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        public Command MenuButtonCommand { get; set; }
        #endregion Observable Definition

        #region Privates
        private async Task MenuButtonCommandAsync(string option)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // Takes the first item with a matching option. An unknown option gives null, which
                // passes the schedule check and then stops quietly at the next check.
                var menuItem = MenuItems.Where(x => x.Option == option).FirstOrDefault();
                if (menuItem != null && menuItem.IsDisabledBySchedule)
                {
                    // The server's observation text replaces the default message when it is not
                    // null or empty.
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(menuItem.ERP_MenuItem_Obs) ? 
                        "Esta opción a sido desactivada temporalmente por su organización." : 
                        menuItem.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });
                    return;
                }

                // The null test short-circuits, so ValidateToken is never called for a missing
                // item. Any result other than Valid ends the handler without further action here.
                if (menuItem == null || await ValidateToken(menuItem.ERP_MenuItem_TokenRequired) != Models.Enum.TokenResult.Valid)
                {
                    return;
                }

                // This is the only option handled. Any other item that passes the token check gets
                // the "option does not exist" alert.
                if (option == "VIEWDEDUCTIONS")
                {
                    await NavService.NavigateTo<DeductionsViewModel>();
                }
                else
                {
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = "Opción No Existe. Consulte con el administrador del sistema",
                        OkText = "Aceptar",
                        Title = "Mensaje Importante"
                    });
                    return;
                }
            }
            finally
            {
                // Runs on every early return too, so the menu never stays locked after a blocked
                // or invalid tap.
                IsBusy = false;
            }
        }
        #endregion Privates

        #region BaseViewModel Overrides
        public override async Task Init()
        {
            await LoadMenuItems();
        }
        #endregion BaseViewModel Overrides

        /// <summary>
        /// Has no IsBusy guard or try/catch of its own, so an exception from the menu request
        /// reaches the caller of Init.
        /// </summary>
        private async Task LoadMenuItems()
        {
            MenuAppCategoriesResponse mar = await _ApiDataService.GetMenuCategoryItems(new MenuAppRequest()
            {
                Category = "DEDU"
            });

            // An unsuccessful session or a missing category leaves MenuItems as it was.
            if (mar.SessionTag.IsSuccessFull && mar.Category != null)
            {
                // When the whole category is disabled, the menu is emptied before the alert so
                // that no option stays tappable.
                if (mar.Category.IsDisabledBySchedule)
                {
                    MenuItems = new ObservableCollection<HomeItem>();

                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(mar.Category.ERP_MenuItem_Obs) ? 
                        "Esta opción a sido desactivada temporalmente por su organización." : 
                        mar.Category.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });
                }
                else
                {
                    // Items are added in the order the server returns them. ERP_MenuItem_Order is
                    // copied but not used for sorting here, and a null item list leaves the menu
                    // empty.
                    MenuItems = new ObservableCollection<HomeItem>();
                    if (mar.Category.MenuItems != null)
                    {
                        foreach (var item in mar.Category.MenuItems)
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
                                ERP_MenuItem_Obs = item.ERP_MenuItem_Obs
                            });
                        }
                    }
                }
            }
        }
    }
}
