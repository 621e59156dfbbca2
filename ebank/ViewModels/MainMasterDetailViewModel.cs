using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using FFImageLoading.Transformations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using MenuItem = ebank.Models.Base.MenuItem;

namespace ebank.ViewModels
{
    public class MainMasterDetailViewModel : BaseViewModel
    {
        readonly IApiDataService _ApiDataService;

        private string _UserName;

        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        private ObservableCollection<MenuItem> _MenuItems;
        private string _UnreadCount;
        private bool _IsRingingEnabled;
        private bool _IsSignedIn;
        public Command LoadNotificationUnreadedCountCommand { get; set; }
        public Command GotoNotificationsCommand { get; set; }
        public Command PlayCommand { get; set; }

        public MainMasterDetailViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, Acr.UserDialogs.IUserDialogs dialogs, ebank.DataBase.IPathService dbPathService, AppData data) : base(navService, analyticsService, dialogs, dbPathService, data)
        {
            _ApiDataService = apiDataService;
            _MenuItems = new ObservableCollection<MenuItem>();
            MenuCommand = new Command<MenuItem>(async (obj) => await MenuSelectedAsync(obj));
            GoToSettings = new Command(async () => await GoToSettingsCommandAsync());
            LoadProfilePhoto = new Command(async () => await LoadProfilePhotoCommandAsync());
            LoadNotificationUnreadedCountCommand = new Command(async () => await LoadNotificationsUnreadCountAsync());
            GotoNotificationsCommand = new Command(async () => await GotoNotificationsCommandAsync());
        }

        private async Task GotoNotificationsCommandAsync()
        {
            await MenuSelectedAsync(new MenuItem
            {
                PageName = "NotificationPage"
            });
        }

        private async Task LoadProfilePhotoCommandAsync()
        {
            try
            {
                ProfileTransformations.Clear();
                PersonInformationAppResponse imgProfileResponse = await _ApiDataService.GetCustomerPhoto(new BaseRequest());
                if (imgProfileResponse?.Data?.Person_Photo != null)
                {
                    ProfileTransformations.Add(new CircleTransformation());
                    Photo = imgProfileResponse.Data.Person_Photo;
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadProfilePhotoCommandAsync()" } });
            }
        }
        public string UnreadCount
        {
            get { return _UnreadCount; }
            set
            {
                _UnreadCount = value;
                OnPropertyChanged(nameof(UnreadCount));
            }
        }
        public bool IsRingingEnabled
        {
            get { return _IsRingingEnabled; }
            set
            {
                _IsRingingEnabled = value;
                OnPropertyChanged(nameof(IsRingingEnabled));
            }
        }
        private async Task LoadNotificationsUnreadCountAsync()
        {
            try
            {
                CustomerNotificationResponse response = null;
                UnreadCount = "0";
                IsRingingEnabled = false;
                response = await _ApiDataService.GetCustomerNotificationUnreadedCount(new BaseRequest());
                if (response.SessionTag.IsSuccessFull)
                {
                    UnreadCount = response.UnreadedCount.ToString();
                    if (response.UnreadedCount > 0)
                    {
                        IsRingingEnabled = true;
                        PlayCommand.Execute(true);
                    }
                    else
                    {
                        PlayCommand.Execute(false);
                    }
                }
                else
                {
                    PlayCommand.Execute(false);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadNotificationsUnreadCount()" } });
            }
        }
        private async Task GoToSettingsCommandAsync()
        {
            if (!string.IsNullOrEmpty(Data.UserInfo.TFA_SecretKey))
            {
                await Dialogs.AlertAsync("Estimado usuario; usted ya tiene un GARTELIN Token activo; como medida de seguridad este no puede ser afiliado de nuevo; por lo que dirijase a la sucursal más cercana de su organización para realizar el proceso de reafiliación...");
                return;
            }

            APP_Parameter vloParam = null;
            if (!await Launcher.CanOpenAsync("sibutoken://data"))
            {
                if (!await Dialogs.ConfirmAsync("Usted no tiene instalada la app de Gartelin Token. ¿Desea Instalarla?"))
                {
                    var par = Data.AppInfo.AppParams.Where(x => x.Parameter_KeyWord == "Parameters_GartelinToken_Recomendation").FirstOrDefault();
                    if (par == null)
                        await Dialogs.ConfirmAsync("Le recomendamos instalar/activar la App de GARTELIN Token para aumentar la seguridad de su cuenta; y pueda realizar algunas operaciones que serán exclusivas de uso por medio de Gartelin Token");
                    else if (string.IsNullOrWhiteSpace(par.Parameter_Value))
                        await Dialogs.ConfirmAsync("Le recomendamos instalar/activar la App de GARTELIN Token para aumentar la seguridad de su cuenta; y pueda realizar algunas operaciones que serán exclusivas de uso por medio de Gartelin Token");
                    else
                        await Dialogs.ConfirmAsync(par.Parameter_Value);

                    return;
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    vloParam = Data.AppInfo.AppParams.Where(x => x.Parameter_KeyWord == "Parameters_GartelinToken_IOS_URI").FirstOrDefault();
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    vloParam = Data.AppInfo.AppParams.Where(x => x.Parameter_KeyWord == "Parameters_GartelinToken_Android_URI").FirstOrDefault();
                }

                if (vloParam == null)
                {
                    await Dialogs.AlertAsync("Parámetros para activación de GARTELIN Token no se encuentran configurados");
                    return;
                }

                await Dialogs.AlertAsync("En este momento se abrirá a su tienda de aplicaciones para descargar la App GARTELIN Token; una ves descargada vuelva a ejecuta la misma opción para activarla.");
                await Launcher.OpenAsync(new Uri(vloParam.Parameter_Value));
                return;
            }

            await Dialogs.AlertAsync("En este momento se abrirá la App de Token para su activación.");
            await GenerateGartelinTokenSeed();
        }

        private async Task GenerateGartelinTokenSeed()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            TokenActivationAppResponse response = null;

            try
            {
                using (Dialogs.Loading("Sincronizando GARTELIN Token..."))
                {
                    AnalyticsService.TrackEvent("Generando Token Activación Gartelin Token", new Dictionary<string, string> { { "Method", "ViewModel.GenerateGartelinTokenSeed()" } });

                    TokenActivationAppRequest request = new TokenActivationAppRequest()
                    {
                        SendEmail = false
                    };

                    response = await _ApiDataService.GenerateGartelinToken(request);
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.GenerateGartelinTokenSeed()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                ((FlyoutPage)((MasterDetailPage)Application.Current.MainPage)).IsPresented = false;
                await Launcher.OpenAsync(response.SessionTag.Token);
                await NavService.NavigateTo<TokenActivationViewModel, string>(response.SecretValue);
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }
        public ObservableCollection<MenuItem> MenuItems
        {
            get { return _MenuItems; }
            set
            {
                _MenuItems = value;
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        public ICommand MenuCommand { get; }
        private async Task MenuSelectedAsync(MenuItem menuItem)
        {
            if (!NavService.CanNavigate)
                return;

            if (IsSignedIn)
            {
                if (await this.ValidateToken(menuItem.ERP_MenuItem_TokenRequired) != Models.Enum.TokenResult.Valid)
                    return;

                this.LoadNotificationUnreadedCountCommand.Execute(null);
            }

            MasterDetailPage mdp = (MasterDetailPage)Application.Current.MainPage;
            mdp.IsPresented = false;

            switch (menuItem.PageName)
            {
                case "AboutPage":
                    await NavService.ChangeRoot<AboutViewModel>();
                    break;
                case "HomePage":
                    await NavService.ChangeRoot<HomeViewModel>();
                    break;
                case "NewsCarouselPage":
                    await NavService.ChangeRoot<NewsCarouselViewModel>();
                    break;
                case "NotificationPage":
                    await NavService.ChangeRoot<NotificationViewModel>();
                    break;
                case "LoginPage":
                    await NavService.ChangeRoot<LoginViewModel>();
                    break;
                case "CustomerStatementPage":
                    await NavService.ChangeRoot<CustomerStatementViewModel>();
                    break;
                case "CustomerStatementFeesPage":
                    await NavService.ChangeRoot<CustomerStatementFeesViewModel>();
                    break;
                case "SavingsHomePage":
                    await NavService.ChangeRoot<SavingsHomeViewModel>();
                    break;
                case "LoansHomePage":
                    await NavService.ChangeRoot<LoansHomeViewModel>();
                    break;
                case "DividendsHomePage":
                    await NavService.ChangeRoot<DividensHomeViewModel>();
                    break;
                case "DeductionsHomePage":
                    await NavService.ChangeRoot<DeductionsHomeViewModel>();
                    break;
                case "ProfilePage":
                    await NavService.ChangeRoot<ProfileViewModel>();
                    break;
                case "TicketsHomePage":
                    await NavService.ChangeRoot<TicketsHomeViewModel>();
                    break;
                case "ECommerceHomePage":
                    await NavService.ChangeRoot<ECommerceHomeViewModel>();
                    break;
                case "ServicePaymentHomePage":
                    await NavService.ChangeRoot<ServicePaymentHomeViewModel>();
                    break;
                case "SurveyHomePage":
                    await NavService.ChangeRoot<SurveyHomeViewModel>();
                    break;
                case "GiftCardsPage":
                    await NavService.ChangeRoot<GiftCardsViewModel>();
                    break;
                case "CommercialAgreementPage":
                    await NavService.ChangeRoot<CommercialAgreementCategoryViewModel, CommercialCategoryDataNavigation>(new CommercialCategoryDataNavigation { SelectedItem = new CommercialAgreementCategoryType { EBANK_CommercialAgreementCategoryType_Id = 0 } });
                    break;
                case "FilesPage":
                    await NavService.ChangeRoot<FilesViewModel, FilesDataNavigation>(new FilesDataNavigation());
                    break;
                case "VotingHomePage":
                    await NavService.ChangeRoot<VotingHomeViewModel>();
                    break;
                case "AgendaHomePage":
                    await NavService.ChangeRoot<AgendaHomeViewModel>();
                    break;
                case "ExternalLinkPage":
                    await NavService.ChangeRoot<ExternalLinkViewModel>();
                    break;
                case "PersonHomePage":
                    await NavService.ChangeRoot<PersonHomeViewModel>();
                    break;
                case "SaleInvoicePage":
                    await NavService.ChangeRoot<SaleInvoiceViewModel>();
                    break;
                case "ChangePasswordPage":
                    await NavService.ChangeRoot<ChangePasswordViewModel>();
                    break;
                case "PersonChildrensPage":
                    await NavService.ChangeRoot<PersonChildrenViewModel>();
                    break;
                case "ManagementFeePage":
                    await NavService.ChangeRoot<ManagementFeeViewModel>();
                    break;
                case "SearchCompanyPage":
                    Settings.Company = null;
                    MenuItems.Clear();
                    try
                    {
                        File.Delete(Path.Combine(FileSystem.CacheDirectory, "AppCustomLogo.png"));
                    }
                    catch
                    {

                    }
                    await NavService.ChangeRoot<SearchCompanyViewModel>();
                    break;
            }

            if (menuItem.PageName == "LogOutPage")
            {
                this.LogOutCommand.Execute(null);
            }
            else
            {
                ((FlyoutPage)mdp).Detail = new NavigationPage(NavService.page);
                NavService.XamarinFormsNav = ((FlyoutPage)mdp).Detail.Navigation;
            }
        }
        public bool IsSignedIn
        {
            get { return _IsSignedIn; }
            set
            {
                _IsSignedIn = value;
                OnPropertyChanged(nameof(IsSignedIn));
            }
        }
        public async override Task Init()
        {
            var TheApp = (App)Application.Current;
            this.IsSignedIn = TheApp.IsSignedIn;
            await Task.WhenAll();
            this.Data = App.Container.Resolve<AppData>();
            if (this.IsSignedIn)
            {
                this.UserName = this.Data.UserInfo.UserName;
                if (Photo == null)
                {
                    this.LoadProfilePhoto.Execute(null);
                }
                if (_MenuItems.Count == 0)
                {
                    await LoadLoggedInMenu();
                }
                else if (_MenuItems.Any(x => x.PageName == "LoginPage"))
                {
                    await LoadLoggedInMenu();
                }
                LoadNotificationUnreadedCountCommand.Execute(null);
            }
            else
            {
                LoadUnLoggedInMenu();
                this.UserName = string.Empty;
                Photo = null;
                ProfileTransformations = new List<FFImageLoading.Work.ITransformation>();
                ProfileTransformations.Clear();
                OnPropertyChanged(nameof(ProfileTransformations));
            }
        }

        public void AddTransformation()
        {
            ProfileTransformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.CircleTransformation()
            };
            OnPropertyChanged(nameof(ProfileTransformations));
        }

        private async Task LoadLoggedInMenu()
        {
            _MenuItems.Clear();
            try
            {
                MenuAppCategoriesResponse reponseCategories = await _ApiDataService.GetMenuCategoriesAvailable(new BaseRequest());
                if (reponseCategories.SessionTag.IsSuccessFull)
                {
                    if (reponseCategories.Categories != null)
                    {
                        foreach (var category in reponseCategories.Categories.Where(x => !x.IsDisabledBySchedule).OrderBy(x => x.ERP_MenuItem_Order))
                        {
                            if (category.PageName != "LOGIN")
                            {
                                MenuItems.Add(new MenuItem
                                {
                                    ERP_MenuItem_CustomIcon = category.ERP_MenuItem_CustomIcon,
                                    PageName = category.PageName,
                                    Title = category.Title,
                                    ERP_MenuItem_IsNewIndicator = category.ERP_MenuItem_IsNewIndicator ?? 0,
                                    ERP_MenuItem_TokenRequired = category.ERP_MenuItem_TokenRequired ?? 0
                                });
                            }
                        }
                    }
                }

                MenuItems.Add(new MenuItem { Icon = "\uF4FF", PageName = "ChangePasswordPage", Title = "Cambiar Contraseña" });
                MenuItems.Add(new MenuItem { Icon = "\uF410", PageName = "LogOutPage", Title = "Cerrar Sesión" });
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadLoggedInMenu()" } });
            }
        }

        private void LoadUnLoggedInMenu()
        {
            _MenuItems.Clear();
            //APP UNICA
            if (Data.AppInfo.ServerApplicationInfo_UseGenericApp.GetValueOrDefault(0) == 0)
            {
                LoadDefaultUnLoggedItems();
            }
            //Seleccionada via Search
            else if (!string.IsNullOrEmpty(Settings.Company))
            {
                LoadDefaultUnLoggedItems();
                MenuItems.Add(new MenuItem { Icon = "\uF08B", PageName = "SearchCompanyPage", Title = "Cambiar Compañía" });
            }
        }

        private void LoadDefaultUnLoggedItems()
        {
            MenuItems.Add(new MenuItem { Icon = "\uF1EA", PageName = "NewsCarouselPage", Title = "Noticias" });
            MenuItems.Add(new MenuItem { Icon = "\uF0A4", PageName = "LoginPage", Title = "Iniciar Sesión" });
            MenuItems.Add(new MenuItem { Icon = "\uF05A", PageName = "AboutPage", Title = "Info App" });
        }
    }
}
