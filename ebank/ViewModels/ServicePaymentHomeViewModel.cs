/*
 * Builds the service-payments menu from the server and routes taps on it. Init loads the "SPUB"
 * category. If that category is disabled by schedule, the menu is emptied and a notice shown;
 * otherwise each returned item becomes a HomeItem wired to MenuButtonCommand, with its page name
 * as Option. A tap looks the option up among those items and stops with a notice if the item is
 * disabled by schedule, or stops if token validation is not Valid. Otherwise it navigates to the
 * page mapped to the option code, and IsBusy prevents overlapping taps.
 */
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class ServicePaymentHomeViewModel : BaseViewModel
    {
        //Services
        private readonly IApiDataService _ApiDataService;

        //Collections
        private ObservableCollection<HomeItem> _MenuItems;

        #region Properties

        public ServicePaymentHomeViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            this._ApiDataService = apiDataService;
            _MenuItems = new ObservableCollection<HomeItem>();

            //Commands
            MenuButtonCommand = new Command<string>((async (obj) => await MenuButtonCommandAsync(obj)));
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

        #endregion Properties

        #region Commands

        public Command MenuButtonCommand { get; set; }

        private async Task MenuButtonCommandAsync(string option)
        {
            // Taps are ignored while one is being handled. The finally block clears the flag on
            // every exit, including the early returns.
            if (IsBusy) return;
            IsBusy = true;

            try
            {
                // Takes the first menu item whose Option equals the code. If none matches, both
                // checks are skipped and the switch still runs, so an unknown code reaches the
                // default alert.
                var option_item = MenuItems.Where(x => x.Option == option).FirstOrDefault();
                if (option_item != null)
                {
                    if (option_item.IsDisabledBySchedule)
                    {
                        // Shows the item's own observation text when it has one; otherwise a fixed
                        // default message.
                        await this.Dialogs.AlertAsync(new AlertConfig() { Message = string.IsNullOrEmpty(option_item.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : option_item.ERP_MenuItem_Obs, OkText = "Aceptar", Title = "Opción Desactivada Temporalmente" });
                        return;
                    }
                    //Validate Token
                    if (await ValidateToken(option_item.ERP_MenuItem_TokenRequired) != Models.Enum.TokenResult.Valid)
                    {
                        // ValidateToken receives the item's token requirement. Any result other
                        // than Valid ends the tap without navigating.
                        return;
                    }
                }

                // Maps the option codes to pages: "PAYSERV" to ServicePaymentViewModel, "PAYFAV"
                // to ServiceFavoritePaymentViewModel, "PAYMULFAV" to
                // ServiceMultipleFavoritePaymentViewModel.
                switch (option)
                {
                    case "PAYSERV":
                        await NavService.NavigateTo<ServicePaymentViewModel>();
                        break;

                    case "PAYFAV":
                        await NavService.NavigateTo<ServiceFavoritePaymentViewModel>();
                        break;

                    case "PAYMULFAV":
                        await NavService.NavigateTo<ServiceMultipleFavoritePaymentViewModel>();
                        break;

                    // Any other code, including one the server sent, gets a notice instead of
                    // navigation.
                    default:
                        await this.Dialogs.AlertAsync(new AlertConfig() { Message = "Opción No Existe. Consulte con el administrador del sistema", OkText = "Aceptar", Title = "Mensaje Importante" });
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion Commands

        /// <summary>
        /// Every Init fetches the menu again from the server.
        /// </summary>
        public override async Task Init()
        {
            await LoadMenuItems();
        }

        private  async Task LoadMenuItems()
        {
            // Requests the menu items of category "SPUB".
            MenuAppCategoriesResponse response = await _ApiDataService.GetMenuCategoryItems(new MenuAppRequest { Category = "SPUB" });

            // If the session is not successful or the category is null, MenuItems keeps whatever
            // it held before and nothing is shown.
            if (response.SessionTag.IsSuccessFull)
            {
                //Validate Schedule
                if(response.Category != null)
                {
                    if (response.Category.IsDisabledBySchedule)
                    {
                        // The menu is cleared before the notice, so a disabled category shows no
                        // options.
                        MenuItems = new ObservableCollection<HomeItem>();
                        await this.Dialogs.AlertAsync(new AlertConfig() { Message = string.IsNullOrEmpty(response.Category.ERP_MenuItem_Obs) ? "Esta opción a sido desactivada temporalmente por su organización." : response.Category.ERP_MenuItem_Obs, OkText = "Aceptar", Title = "Opción Desactivada Temporalmente" });
                        return;
                    }
                    else
                    {
                        // A fresh collection is assigned, which raises the property change, and is
                        // then filled item by item. Each Add notifies the view through the
                        // ObservableCollection.
                        MenuItems = new ObservableCollection<HomeItem>();
                        if (response.Category.MenuItems != null)
                        {
                            foreach (var item in response.Category.MenuItems)
                            {
                                // Each HomeItem gets MenuButtonCommand as its action and the
                                // server's PageName as Option, the code the switch matches. Order,
                                // status, URL and icon values are copied as received, with no
                                // sorting or status filtering here.
                                MenuItems.Add(
                                    new HomeItem()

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
}
