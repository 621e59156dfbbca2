/*
 * Builds the booking home menu from the API's BKNG category and routes menu taps to the matching
 * agenda screens. Init loads the category. If the whole category is disabled by schedule, the menu
 * is emptied and an alert explains why. Otherwise each server menu item becomes a HomeItem whose
 * Action is MenuButtonCommand and whose Option holds the page name. A tapped item's Option comes
 * back as the command parameter; it is looked up in MenuItems, checked for a schedule block and a
 * token requirement, then mapped to a view model to navigate to.
 */
namespace ebank.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using ebank.DataBase;
    using ebank.Models.Base;
    using ebank.Models.Request;
    using ebank.Models.Response;
    using ebank.Services;
    using Xamarin.Forms;

    public class AgendaHomeViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;

        /// <summary>
        /// Starts as an empty collection, so bindings see a non-null list before LoadMenuItems
        /// runs.
        /// </summary>
        private ObservableCollection<HomeItem> _MenuItems;


        public AgendaHomeViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
            : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _MenuItems = new ObservableCollection<HomeItem>();

            // Typed as Command<string>: the parameter is the tapped HomeItem's Option value, which
            // is the server's page name.
            MenuButtonCommand = new Command<string>(async (obj) => await MenuButtonCommandAsync(obj));
        }


        #region Properties

        public ObservableCollection<HomeItem> MenuItems { get => _MenuItems; set { _MenuItems = value; OnPropertyChanged("MenuItems"); } }
        public Command MenuButtonCommand { get; set; }

        #endregion



        private async Task MenuButtonCommandAsync(string option)
        {
            if (IsBusy)
                return;

            // Set before the try, so the finally clears it on every path, including the early
            // returns below.
            IsBusy = true;

            try
            {
                // Takes the first item whose Option equals the tapped option; if page names
                // repeat, only the first item's settings apply.
                var menuItem = this.MenuItems.Where(x => x.Option == option).FirstOrDefault();
                
                if (menuItem != null && menuItem.IsDisabledBySchedule)
                {
                    // The server's observation text is shown when present; a null or empty one
                    // falls back to a fixed message.
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = (string.IsNullOrEmpty(menuItem.ERP_MenuItem_Obs)? "Esta opción a sido desactivada temporalmente por su organización." : menuItem.ERP_MenuItem_Obs),
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });

                    return;
                }

                // An option not found in MenuItems, or any token result other than Valid, ends the
                // tap silently. ValidateToken receives the item's ERP_MenuItem_TokenRequired value
                // and must return Valid for navigation to go on.
                if(menuItem == null || (await ValidateToken(menuItem.ERP_MenuItem_TokenRequired)) != Models.Enum.TokenResult.Valid)
                {
                    return;
                }



                // Only VIEWAGENDA and LISTAGENDA are mapped. An item the server sends with any
                // other page name passes the checks above and reaches the default alert, while an
                // option missing from MenuItems never gets this far.
                switch (option)
                {
                    case "VIEWAGENDA":
                        await NavService.NavigateTo<AgendaViewModel>();
                        break;
                    case "LISTAGENDA":
                        await NavService.NavigateTo<ListAgendaViewModel>();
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

        /// <summary>
        /// Method that load the booking menu items.
        /// </summary>
        private async Task LoadMenuItems()
        {
            // Category BKNG asks the server for the booking menu.
            var result = await _ApiDataService.GetMenuCategoryItems(new MenuAppRequest() { Category = "BKNG" });

            // On an unsuccessful session or a missing category, nothing changes and no message is
            // shown, so MenuItems keeps its previous contents.
            if (result.SessionTag.IsSuccessFull && result.Category != null)
            {
                if (result.Category.IsDisabledBySchedule)
                {
                    // Clearing first means a previously loaded menu does not stay on screen once
                    // the category is disabled.
                    MenuItems = new ObservableCollection<HomeItem>();

                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = (string.IsNullOrEmpty(result.Category.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : result.Category.ERP_MenuItem_Obs),
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });
                }
                else
                {
                    // A fresh collection replaces the old one, so repeated Init calls do not
                    // append duplicates. Items are added in server order; ERP_MenuItem_Order is
                    // copied but not used for sorting here.
                    MenuItems = new ObservableCollection<HomeItem>();

                    if (result.Category.MenuItems != null)
                    {
                        foreach (var item in result.Category.MenuItems)
                        {
                            // Every item shares MenuButtonCommand, and Option receives PageName,
                            // which is the key used by the lookup and the switch in
                            // MenuButtonCommandAsync.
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
