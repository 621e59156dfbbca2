using ebank.Helpers;
using ebank.Models.Base;
using ebank.Services;
using TinyIoC;
using Xamarin.Forms;

namespace ebank
{
    public partial class App : Application
    {
        public static TinyIoCContainer Container { get; private set; }

        public bool IsSignedIn => !string.IsNullOrEmpty(Settings.ApiAuthToken);

        public static async void CheckOnlineStatus(IApiDataService apiDataService, AppData data)
        {
            var response = await apiDataService.CheckOnlineStatus();
            if (response?.SessionTag != null && response.SessionTag.IsSuccessFull && !response.IsOnline)
            {
                await Current.MainPage.DisplayAlert(data.AppInfo?.ServerApplicationInfo_AppName,
                    $"El servicio no está disponible en este momento. Estará en línea a partir del {response.OnlineDate:dd/MM/yyyy HH:mm}.", "Aceptar");
            }
        }
    }
}
