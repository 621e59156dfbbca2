/*
 * Runs a password-change screen. Init loads the server's password policy and turns each rule into
 * a readable line in Items. The user types the new password twice, and IsPassword lets them show
 * or hide what they type. On confirm, the new password is checked on the device and then sent to
 * the API. LoadPasswordPolicy and ConfirmTapCommandAsync both check the inherited IsBusy flag and
 * return at once if another call is already running. On success the password is also written to
 * secure storage, the user may be asked whether to remember it, and the app goes home. Cancelling
 * instead clears the stored token and customer id.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ebank.Services;
using System.Threading.Tasks;
using System.Collections.Generic;
using Acr.UserDialogs;
using System.Windows.Input;
using Xamarin.Forms;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.DataBase;
using ebank.Models.Base;
using Xamarin.Essentials;
using ebank.Helpers;

namespace ebank.ViewModels
{

    public class ChangePasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Used for both the policy fetch and the change request.
        /// </summary>
        private readonly IApiDataService _ApiDataService;

        #region Bindings
        /// <summary>
        /// Starts as true in the constructor, so the entry fields begin masked.
        /// </summary>
        private bool _IsPassword;

        public bool IsPassword
        {
            get { return _IsPassword; }
            set { _IsPassword = value; OnPropertyChanged(nameof(IsPassword)); }
        }

        /// <summary>
        /// A new Command is built each time this property is read. It flips the flag through the
        /// setter, so bound fields are notified.
        /// </summary>
        public ICommand TogglePasswordCommand => new Command(() => { IsPassword = !_IsPassword; });

        private string _NewPassword;

        /// <summary>
        /// Compared with PasswordConfirmation by exact string equality, so "abc " and "abc" do not
        /// match. The value is sent untrimmed.
        /// </summary>
        public string NewPassword
        {
            get { return _NewPassword; }
            set { _NewPassword = value; OnPropertyChanged(nameof(NewPassword)); }
        }

        private string _PasswordConfirmation;

        public string PasswordConfirmation
        {
            get { return _PasswordConfirmation; }
            set { _PasswordConfirmation = value; OnPropertyChanged(nameof(PasswordConfirmation)); }
        }

        #endregion

        #region Constructor

        public ChangePasswordViewModel(INavService navService, IApiDataService apiDataService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data) : base(navService: navService, analyticsService: analyticsService, dialogs: dialogs, dbPathService: dbPathService, data: data)
        {
            _ApiDataService = apiDataService;

            // Must exist before Init, because LoadPasswordPolicy only appends to this collection.
            _Items = new ObservableCollection<string>();

            ConfirmTapCommand = new Command(async () => await ConfirmTapCommandAsync());

            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());

            // The field is set directly, so no change notification is raised before the view
            // binds.
            _IsPassword = true;
        }


        /// <summary>
        /// Metodo para cancelar el cambio de contraseña. Cierra la sesión
        /// </summary>
        /// <returns></returns>
        private async Task CancelTapCommandAsync()
        {

            // The session is cleared only if the user accepts. Declining leaves everything as it
            // was.
            if (await Dialogs.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Cancelar",
                Message = "¿Está seguro que desea cancelar el cambio de contraseña?",
                OkText = "Aceptar"
            }))
            {
                NavService.CanNavigate = true;
                // An empty token and a customer id of 0 end the session locally, before the app
                // navigates away.
                Settings.ApiAuthToken = string.Empty;
                Settings.ApiCustomerID = 0;
                await NavigateTo<NewsCarouselViewModel>();
                // After navigating, the menu's view model is re-initialised so it reflects the
                // cleared session. This assumes MainPage is a MasterDetailPage whose Master is
                // bound to MainMasterDetailViewModel.
                var mainMasterDetailPage = Application.Current.MainPage as MasterDetailPage;
                var mainMasterDetailPageMenu = mainMasterDetailPage.Master.BindingContext as MainMasterDetailViewModel;
                await mainMasterDetailPageMenu.Init();
            }
        }

        /// <summary>
        /// metodo para ejecutar cambio de contraseña
        /// </summary>
        /// <returns></returns>
        private async Task ConfirmTapCommandAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // Null, empty and whitespace-only input are rejected. Trim is used only for this
            // check.
            if (string.IsNullOrEmpty(NewPassword?.Trim()))
            {
                await Dialogs.AlertAsync("Nueva contraseña requerida...", okText: "Aceptar", title: "Cambio de Contraseña");
                return;
            }

            if (NewPassword != PasswordConfirmation)
            {
                await Dialogs.AlertAsync("Contraseña y su confirmación no coinciden...", okText: "Aceptar", title: "Cambio de Contraseña");
                return;
            }

            // Declining the confirmation returns before IsBusy is set, so nothing is sent.
            if (!await Dialogs.ConfirmAsync(new ConfirmConfig
            {
                CancelText = "Cancelar",
                Message = "¿Está seguro que desea realizar el cambio?",
                OkText = "Aceptar"
            }))
            {
                return;
            }

            // Stays null if the call throws, which routes the flow to the else branch with a null
            // SessionTag.
            BaseAppResponse response = null;

            try
            {
                IsBusy = true;
                // The loading dialog is disposed when this block ends, so it is gone before any
                // result dialog appears.
                using (Dialogs.Loading("Procesando Cambio..."))
                {
                    AnalyticsService.TrackEvent("Cambio de Contraseña", new Dictionary<string, string> { { "Method", "ChangePasswordViewModel.ConfirmTapCommandAsync()" } });

                    var request = new ChangePasswordAppRequest
                    {
                        NewPassword = NewPassword
                    };

                    response = await _ApiDataService.ChangePassword(request);

                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged and not rethrown. The user then sees ShowMessageAsync
                // with null.
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ChangePasswordViewModel.ConfirmTapCommandAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                NavService.CanNavigate = true;
                // Stored under the key "Password" only after the server reports success.
                await SecureStorage.SetAsync("Password", NewPassword);
                await Dialogs.AlertAsync("Proceso realizado con éxito...", okText: "Aceptar", title: "Cambio de Contraseña");
                // The prompt appears only when the app parameter is "1" and RememberPassword is
                // still an empty string, meaning the user has not answered yet.
                if (Data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RememberPasswordAllowed" && x.Parameter_Value == "1")
                    && Settings.RememberPassword == "")
                {
                    var result = await Dialogs.ActionSheetAsync("¿Desea recordar su contraseña?",
                        "Recordar luego", null,
                        null,
                        "Sí", "No");
                    // "Sí" stores "1" and "No" stores "0". "Recordar luego" or dismissing leaves
                    // the setting empty, so the question is asked again after the next successful
                    // change.
                    switch (result)
                    {
                        case "Sí":
                            Settings.RememberPassword = "1";
                            break;
                        case "No":
                            Settings.RememberPassword = "0";
                            break;
                    }
                }
                // The app goes home whatever the answer to the prompt was.
                await NavigateTo<HomeViewModel>();
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag);
            }
        }

        public Command ConfirmTapCommand { get; set; }

        public Command CancelTapCommand { get; set; }

        #endregion

        private ObservableCollection<string> _Items;

        public ObservableCollection<string> Items
        {
            get { return _Items; }
            set { _Items = value; OnPropertyChanged(nameof(Items)); }
        }

        public override async Task Init()
        {
            await LoadPasswordPolicy();
        }

        /// <summary>
        /// Unlike the change request, this shows no loading dialog while it waits on the API.
        /// </summary>
        private async Task LoadPasswordPolicy()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            PasswordPolicyAppResponse response = null;

            try
            {
                AnalyticsService.TrackEvent("Cargando Politicas", new Dictionary<string, string> { { "Method", "ViewModel.LoadPasswordPolicy()" } });

                var request = new BaseRequest();

                response = await _ApiDataService.GetPasswordPolicy(request);

            }
            catch (System.Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "ViewModel.LoadPeriodicity()" } });
            }
            finally
            {
                IsBusy = false;
            }

            // Each policy value adds at most one line. For example, MaxVowels 3 adds "…máximo 3
            // vocales". The length line needs both limits above zero, so a minimum of 8 with a
            // maximum of 0 adds nothing.
            if (response != null && response.SessionTag.IsSuccessFull)
            {
                if(response.Params.MaxVowels > 0)
                {
                    Items.Add($"La contraseña debe contener máximo {response.Params.MaxVowels} vocales");
                }

                if(response.Params.PasswordUpperCaseRequired == 1)
                {
                    Items.Add($"Requiere Mayusculas");
                }

                if(response.Params.PasswordLowerCaseRequired == 1)
                {
                    Items.Add($"Requiere Minusculas");
                }

                if (response.Params.PasswordMinimumNumbersRequired > 0)
                {
                    Items.Add($"Requiere al menos {response.Params.PasswordMinimumNumbersRequired} números");
                }

                if(response.Params.PasswordMinumumLength > 0 && response.Params.PasswordMaxLength > 0)
                {
                    Items.Add($"Debe contener al menos {response.Params.PasswordMinumumLength} letras y no más de {response.Params.PasswordMaxLength}...");
                }
            }
        }
    }
}
