/*
 * Completes activation of a time-based one-time-password token whose seed arrives as the
 * navigation parameter. Init(string) stores the seed and passes it to InitOTP. The user then types
 * or pastes a six-digit code, and ActivateCommandAsync checks its length, verifies it with
 * OTP.VerifyTotp, and only then sends the seed to the API service. On success the seed is stored
 * in the main shell's user data, and the user goes either home or back depending on an app
 * parameter. ActivateCommandAsync reads OTP and TokenSeedValue, so Init(string) must run before
 * it.
 */
using ebank.Models.Base;
using ebank.Models.Request;
using ebank.Models.Response;
using OtpNet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public class TokenActivationViewModel : BaseViewModel<string>
    {
        #region Fields

        private readonly Services.IApiDataService _ApiDataService;
        private string _TokenCode;

        #endregion Fields

        #region Constructors

        public TokenActivationViewModel(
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
            ActivateCommand = new Command(async () => await ActivateCommandAsync());
            CancelTapCommand = new Command(async () => await CancelTapCommandAsync());
            PasteClipboardCommand = new Command(async () => await PasteClipboardData());
        }

        #endregion Constructors

        #region Properties

        public Command ActivateCommand { get; set; }
        public Command CancelTapCommand { get; set; }

        public string TokenCode
        {
            get
            {
                return _TokenCode;
            }

            set
            {
                _TokenCode = value;
                OnPropertyChanged(nameof(TokenCode));
            }
        }

        /// <summary>
        /// Holds the seed from Init(string); it goes into the activation request, and into the
        /// launcher URI when verification fails.
        /// </summary>
        public string TokenSeedValue { get; set; }
        public Command PasteClipboardCommand { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Drops the commands, the code generator, the seed and the typed code;
        /// ActivateCommandAsync cannot be used after this runs.
        /// </summary>
        internal async Task Destroy()
        {
            ActivateCommand = null;
            CancelTapCommand = null;
            OTP = null;
            TokenSeedValue = null;
            TokenCode = null;
        }

        private async Task CancelTapCommandAsync()
        {
            // The code generator is cleared before navigating back.
            OTP = null;
            await NavService.GoBack();
        }

        private async Task ActivateCommandAsync()
        {
            if (IsBusy) return;

            IsBusy = true;
            BaseAppResponse response = null;

            try
            {
                // Empty input only shows the prompt; nothing else is cleared.
                if (string.IsNullOrEmpty(TokenCode))
                {
                    await Dialogs.AlertAsync("Debe digitar o pegar un Token de 6 digitos desde la App de Gartelin Token");
                    IsBusy = false;
                    return;
                }

                // Input whose trimmed length is not 6 is cleared before the prompt. Example:
                // "12345" is rejected here, while " 123456 " passes this check and reaches
                // VerifyTotp as typed.
                if (TokenCode.Trim().Length != 6)
                {
                    TokenCode = string.Empty;
                    await Dialogs.AlertAsync("Debe digitar o pegar un Token de 6 digitos desde la App de Gartelin Token");
                    IsBusy = false;
                    return;
                }

                // When the generator rejects the code, the input and clipboard are cleared and the
                // seed is passed through a custom URI scheme to the token app, so the user can
                // read a fresh code; the API service is not called.
                if (!OTP.VerifyTotp(TokenCode, out long timeStepMatched))
                {
                    await Dialogs.AlertAsync("Gartelin Token no pudo ser validado. Intente de nuevo utilizando otro código generado desde la App de Gartelin Token...");
                    TokenCode = string.Empty;

                    //Limpia el clipboard
                    await Clipboard.SetTextAsync("");

                    //Envía la semilla del token a la App de sibutoken
                    await Launcher.TryOpenAsync($"sibutoken://data?Key={TokenSeedValue}");

                    IsBusy = false;
                    return;
                }

                AnalyticsService.TrackEvent("Finalizando Activación de Gartelin Token", new Dictionary<string, string> { { "Method", "TokenActivationViewModel.ActivateCommandAsync()" } });

                //Finalizando activanción de token
                var request = new TokenActivationAppRequest() { SecretKey = TokenSeedValue };
                // Reached only after local verification has passed; the server call then completes
                // activation with the same seed.
                response = await _ApiDataService.GartelinTokenActivation(request);
            }
            catch (Exception ex)
            {
                // Exceptions are only tracked; response stays null and the failure branch below
                // shows a message for a null SessionTag.
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "TokenActivationViewModel.ActivateCommandAsync()" } });
            }
            finally
            {
                IsBusy = false;
            }

            if (response != null && response.SessionTag.IsSuccessFull)
            {
                //Actualizando instancia del Shell a Gartelin Token Activado
                var mainPage = Application.Current.MainPage as MasterDetailPage;
                // The shell's view model is reached by casting Application.Current.MainPage to
                // MasterDetailPage; its user data then gets the seed as TFA_SecretKey.
                var viewModel = mainPage.BindingContext as MainMasterDetailViewModel;
                viewModel.Data.UserInfo.TFA_SecretKey = TokenSeedValue;

                await Dialogs.AlertAsync("GARTELIN Token activado exitosamente.");

                //Si es la activación debe verificar la protección del ingreso
                if (Data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RequireTokenLogin"))
                {
                    // When AppParams holds a Parameters_RequireTokenLogin entry, the shell
                    // navigates to the home page and reruns its own Init; otherwise only this page
                    // is popped.
                    await viewModel.NavigateTo<HomeViewModel>();
                    await viewModel.Init();
                }
                else
                    await NavService.GoBack();
            }
            else
            {
                await ShowMessageAsync(response?.SessionTag, false);
                // The code is cleared on failure so the next attempt starts empty.
                TokenCode = string.Empty;
            }
        }

        public override async Task Init()
        {
        }

        /// <summary>
        /// Pega el código copiado en el clipboard
        /// </summary>
        private async Task PasteClipboardData()
        {
            // Accepts clipboard text only when it is exactly 6 characters and parses as an int,
            // then asks before pasting. Example: "012345" qualifies, "12345a" does not. The
            // clipboard is emptied whenever it held text, whether or not the code was pasted.
            if (Clipboard.HasText)
            {
                string vlcText = await Clipboard.GetTextAsync();

                if (vlcText.Length == 6)
                    if (int.TryParse(vlcText, out int i) == true)
                    {
                        bool isSure = await Dialogs.ConfirmAsync("Desea pegar el código copiado?", "Código", "Sí", "No");

                        if (isSure)
                            TokenCode = vlcText;
                    }

                //Limpia el clipboard
                await Clipboard.SetTextAsync("");
            }
        }

        /// <summary>
        /// Ingresa la semilla del token y configura el generador de códigos.
        /// </summary>
        public override async Task Init(string parameter)
        {
            TokenSeedValue = parameter;
            InitOTP(parameter);
        }

        #endregion Methods
    }
}
