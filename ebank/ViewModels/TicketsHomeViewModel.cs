/*
 * Builds the customer service menu and routes taps on it. Init calls LoadMenuItems, which asks the
 * API service for the "CSRV" menu category and rebuilds MenuItems, giving each entry
 * MenuButtonCommand as its action. On a tap, MenuButtonCommandAsync finds the entry whose Option
 * matches the tapped value. It stops if that entry is disabled by schedule or if the token check
 * does not return Valid, and otherwise opens the ticket list or the new ticket form. IsBusy,
 * shared with the base view model, stops a second tap from running while one is still being
 * handled.
 */
using ebank.Models.Base;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class TicketsHomeViewModel : BaseViewModel
    {
        #region Fields

        private readonly Services.IApiDataService _ApiDataService;
        /// <summary>
        /// Starts empty so the view can bind before Init runs; LoadMenuItems later swaps in a new
        /// collection through the MenuItems setter.
        /// </summary>
        private ObservableCollection<HomeItem> _MenuItems;

        #endregion Fields

        #region Constructors

        public TicketsHomeViewModel(
            Services.INavService navService,
            Services.IApiDataService apiDataService,
            Services.IAnalyticsService analyticsService,
            Acr.UserDialogs.IUserDialogs dialogs,
            DataBase.IPathService dbPathService,
            AppData data)
            : base(
                  navService,
                  analyticsService,
                  dialogs,
                  dbPathService,
                  data)
        {
            _ApiDataService = apiDataService;
            _MenuItems = new ObservableCollection<HomeItem>();
            // Created in the constructor, before Init, so LoadMenuItems can hand this same command
            // to every HomeItem it builds.
            MenuButtonCommand = new Command<string>(async (obj) => await MenuButtonCommandAsync(obj));
        }

        #endregion Constructors

        #region Properties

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

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs for each menu tap with the tapped option string. Example: "NEWCSRV" with a
        /// matching, enabled item whose token check returns Valid opens the new ticket form as a
        /// modal. An option with no matching item returns silently, so the default alert is reached
        /// only for loaded items whose PageName is neither known value.
        /// </summary>
        private async Task MenuButtonCommandAsync(string option)
        {
            // Ignores taps while another is still being handled; the finally block clears the flag
            // on every path, including the early returns.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                HomeItem menuItem = MenuItems.Where(x => x.Option == option).FirstOrDefault();

                // A schedule-disabled item shows its own observation text, or the generic notice
                // when that text is null or empty, and stops before the token check is reached.
                if (menuItem != null)
                    if (menuItem.IsDisabledBySchedule)
                    {
                        await Dialogs.AlertAsync(new Acr.UserDialogs.AlertConfig
                        {
                            Message = string.IsNullOrEmpty(menuItem.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : menuItem.ERP_MenuItem_Obs,
                            OkText = "Aceptar",
                            Title = "Opción Desactivada Temporalmente"
                        });
                        return;
                    }

                //Revisa si se necesita protección mediante un código TFA
                if (menuItem == null || await ValidateToken(menuItem.ERP_MenuItem_TokenRequired) != Models.Enum.TokenResult.Valid)
                    return;

                // The options matched here are the PageName values copied in LoadMenuItems; the
                // ticket list is pushed normally while the new ticket form opens as a modal.
                switch (option)
                {
                    case "VIEWCSRV":
                        await NavService.NavigateTo<TicketsViewModel>();
                        break;

                    case "NEWCSRV":
                        await NavService.NavigateModalTo<NewCustomerServiceTicketViewModel>();
                        break;

                    default:
                        await Dialogs.AlertAsync(new Acr.UserDialogs.AlertConfig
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
        /// Carga el menú de la aplicación que le corresponde al servicio al cliente
        /// </summary>
        private async Task LoadMenuItems()
        {
            // Requests only the "CSRV" category; an exception from the service is not caught here
            // and goes back to Init's caller.
            var response = await _ApiDataService.GetMenuCategoryItems(new Models.Request.MenuAppRequest
            {
                Category = "CSRV"
            });

            // An unsuccessful session or a null category leaves MenuItems as it was, with no
            // message shown; a disabled category empties the menu and shows an alert instead of
            // items.
            if (response.SessionTag.IsSuccessFull)
                if (response.Category != null)
                    if (response.Category.IsDisabledBySchedule)
                    {
                        MenuItems = new ObservableCollection<HomeItem>();

                        await Dialogs.AlertAsync(new Acr.UserDialogs.AlertConfig
                        {
                            Message = string.IsNullOrEmpty(response.Category.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : response.Category.ERP_MenuItem_Obs,
                            OkText = "Aceptar",
                            Title = "Opción Desactivada Temporalmente"
                        });
                    }
                    else
                    {
                        // A fresh collection is assigned before filling, so the previous items are
                        // dropped; a null item list leaves the menu empty.
                        MenuItems = new ObservableCollection<HomeItem>();

                        if (response.Category.MenuItems != null)
                            foreach (var item in response.Category.MenuItems)
                            {
                                // Items are added in the order the service returns them, and
                                // ERP_MenuItem_Order is copied but not used for sorting here.
                                // Title becomes Name and PageName becomes Option, the key
                                // MenuButtonCommandAsync matches on.
                                MenuItems.Add(new HomeItem()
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

        #endregion Methods
    }
}
