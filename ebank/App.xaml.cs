/*
 * Builds the TinyIoC container at startup, registering shared app data, the platform path service,
 * the auth service and the core module. It then creates the master-detail shell and hands its
 * detail navigation to the navigation module. OnStart sends the shell to the parameter-loading
 * screen.
 */
using ebank.DataBase;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Modules;
using ebank.Services;
using ebank.ViewModels;
using ebank.Views;
using TinyIoC;
using Xamarin.Forms;

namespace ebank
{
    public partial class App : Application
    {
        public static TinyIoCContainer Container { get; private set; }

        /// <summary>
        /// Any stored non-empty auth token counts as signed in; Settings returns empty text when
        /// none is stored.
        /// </summary>
        public bool IsSignedIn => !string.IsNullOrEmpty(Settings.ApiAuthToken);

        public App()
        {
            InitializeComponent();

            Container = new TinyIoCContainer();
            Container.Register<AppData>(new AppData());
            Container.Register<IPathService>(DependencyService.Get<IPathService>());
            Container.Register<IAuthService, AuthService>();
            new eBankCoreModule().Load(Container);

            var mainPage = new MainMasterDetailPage();
            // The navigation module takes the detail page's navigation, so it can only be loaded
            // once the main page exists.
            new eBankNavModule(mainPage.Detail.Navigation).Load(Container);
            mainPage.BindingContext = Container.Resolve<MainMasterDetailViewModel>();
            MainPage = mainPage;
        }

        public static async void CheckOnlineStatus(IApiDataService apiDataService, AppData data)
        {
            var response = await apiDataService.CheckOnlineStatus();
            // The alert shows only when the server answered with a successful session tag and
            // reports itself offline; a null response or a failed tag shows nothing.
            if (response?.SessionTag != null && response.SessionTag.IsSuccessFull && !response.IsOnline)
            {
                await Current.MainPage.DisplayAlert(data.AppInfo?.ServerApplicationInfo_AppName,
                    $"El servicio no está disponible en este momento. Estará en línea a partir del {response.OnlineDate:dd/MM/yyyy HH:mm}.", "Aceptar");
            }
        }

        protected override async void OnStart()
        {
            await ((MainMasterDetailViewModel)MainPage.BindingContext).NavigateTo<LoadingParametersViewModel>();
        }
    }
}
