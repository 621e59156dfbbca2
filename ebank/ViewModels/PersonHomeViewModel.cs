/*
 * Loads the personal menu category from the API into a bindable collection and handles taps on its
 * entries. Init fetches the "PERS" category, and each entry built from it carries the same
 * command, which receives the entry's page name. The command checks the schedule block, then token
 * validation, then navigates. Only "BENEFIT" leads to a page, and any other option shows an alert.
 * The inherited IsBusy flag keeps a second tap from running while one is still in progress.
 */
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

namespace ebank.ViewModels
{
    public class PersonHomeViewModel : BaseViewModel
    {
        private readonly IApiDataService _ApiDataService;

        /// <summary>
        /// Starts empty in the constructor so the command can search it before Init has filled it.
        /// </summary>
        private ObservableCollection<HomeItem> _MenuItems;

        public PersonHomeViewModel(INavService navService,
           IApiDataService apiDataService,
           IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
           : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;

            _MenuItems = new ObservableCollection<HomeItem>();
            // The string argument is the tapped entry's Option value, which is matched against
            // MenuItems.
            MenuButtonCommand = new Command<string>(async obj => await MenuButtonCommandAsync(obj));
        }

        public ObservableCollection<HomeItem> MenuItems
        {
            get { return _MenuItems; }
            // The setter raises change notification because LoadMenuItems replaces the whole
            // collection rather than clearing it.
            set
            {
                _MenuItems = value;
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        public Command MenuButtonCommand { get; set; }

        private async Task MenuButtonCommandAsync(string option)
        {
            // A tap that arrives while another is being handled is dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // If two entries share an Option, the first one in list order wins.
                var selectedItem = MenuItems
                    .Where(x => x.Option == option)
                    .FirstOrDefault();

                // A schedule-disabled entry shows its organisation text, or the fixed fallback
                // message when that text is null or empty, and never reaches token validation.
                if (selectedItem != null && selectedItem.IsDisabledBySchedule)
                {
                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(selectedItem.ERP_MenuItem_Obs)
                            ? "Esta opción a sido desactivada temporalmente por su organización."
                            : selectedItem.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });

                    return;
                }


                // An option with no matching entry ends here without any message.
                if (selectedItem == null)
                {
                    return;
                }

                // Any result other than Valid stops the action, so the token check runs before any
                // navigation.
                var tokenValidation = await ValidateToken(selectedItem.ERP_MenuItem_TokenRequired);
                if (tokenValidation != Models.Enum.TokenResult.Valid)
                {
                    return;
                }


                // Options that are known to the menu but are not "BENEFIT" still end in the error
                // alert.
                if (option == "BENEFIT")
                {
                     await NavService.NavigateTo<SavingsAccountsViewModel>();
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
                // This runs on every early return and on exceptions, so the guard never stays set.
                IsBusy = false;
            }
        }

        public override async Task Init()
        {
            await LoadMenuItems();
        }

        private async Task LoadMenuItems()
        {
            var response = await _ApiDataService.GetMenuCategoryItems(new MenuAppRequest()
            {
                Category = "PERS"
            });

            // If the session failed or no category came back, the previous items stay as they are.
            if (response.SessionTag.IsSuccessFull && response.Category != null)
            {
                if (response.Category.IsDisabledBySchedule)
                {
                    // The list is emptied before the alert so that no stale entries stay tappable
                    // behind it.
                    MenuItems = new ObservableCollection<HomeItem>();

                    await Dialogs.AlertAsync(new AlertConfig
                    {
                        Message = string.IsNullOrEmpty(response.Category.ERP_MenuItem_Obs)
                            ? "Esta opción a sido desactivada temporalmente por su organización."
                            : response.Category.ERP_MenuItem_Obs,
                        OkText = "Aceptar",
                        Title = "Opción Desactivada Temporalmente"
                    });
                }
                else
                {
                    MenuItems = new ObservableCollection<HomeItem>();

                    if (response.Category.MenuItems != null)
                    {
                        foreach (var item in response.Category.MenuItems)
                        {
                            // Title becomes the display Name, and PageName becomes the Option that
                            // the command matches against.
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
            }
        }
    }
}
