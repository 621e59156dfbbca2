/*
 * Drives the login screen: validated user name and password fields, login by password or by
 * fingerprint, password recovery, and restoring saved credentials in Init. On a successful login
 * the server's user data goes into Data and into a new AppData registered in App.Container. The
 * token, customer ID and login name are saved to Settings and the device is tagged through
 * OneSignal. A second-factor token check may follow. AnimationHasFinishedCommand is then set to
 * close popups, re-init the menu and navigate on. Password login also writes the credentials to
 * secure storage, where GetAccount reads them back for fingerprint login.
 */
using Com.OneSignal;
using ebank.DataBase;
using ebank.Helpers;
using ebank.Helpers.Validations;
using ebank.Models.Base;
using ebank.Models.Enum;
using ebank.Models.Request;
using ebank.Models.Response;
using ebank.Services;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Essentials = Xamarin.Essentials;

namespace ebank.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {

        private readonly IApiDataService _ApiDataService;
        private readonly IAuthService _authService;
        private AuthenticationType _BiometricType;
        private bool _isVisibleFingerPrint;
        private ValidatableObject<string> _Password;
        private ValidatableObject<string> _UserName;
        private bool _IsPassword;
        /// <summary>
        /// These four are resolved from App.Container once, when LoginViewModel is first used, and
        /// are shared by every instance.
        /// </summary>
        private static AddressViewModel addressViewModel = App.Container.Resolve<AddressViewModel>();
        private static ProfileViewModel profileViewModel = App.Container.Resolve<ProfileViewModel>();
        private static PersonChildrenViewModel personChildrenViewModel = App.Container.Resolve<PersonChildrenViewModel>();
        private static TabbedEndViewModel tabbedEndViewModel = App.Container.Resolve<TabbedEndViewModel>();


        public ImageSource Logo { get; set; }
        public bool IsPassword { get => _IsPassword; set { _IsPassword = value; OnPropertyChanged("IsPassword"); } }
        /// <summary>
        /// Each read of this property builds a new Command; running it flips IsPassword, which the
        /// constructor starts at true.
        /// </summary>
        public System.Windows.Input.ICommand TogglePasswordCommand => new Command(() => IsPassword = !_IsPassword);

        public LoginViewModel(INavService navService
            , IApiDataService apiDataService
            , IAuthService authService
            , IAnalyticsService analyticsService
            , Acr.UserDialogs.IUserDialogs dialogs
            , IPathService dbPathService
            , AppData data) : base(navService, analyticsService, dialogs, dbPathService,data)
        {
            _ApiDataService = apiDataService;
            _authService = authService;
            
            _IsPassword = true;


            LoginCommand = new Command(async () => await LoginCommandAction());
            RecoverPasswordCommand = new Command(async () => await RecoverPasswordAction());
            ValidateUserNameCommand = new Command(async () => await ValidateUserNameCommandAction());
            ValidatePasswordCommand = new Command(async () => await ValidatePasswordCommandAction());
            FingerPrintLoginCommand = new Command(async () => await FingerPrintLoginCommandAction());


            // A missing UseGenericApp value counts as 0. Only a value of 1 looks for
            // AppCustomLogo.png in the cache directory; if that file is absent, or the flag is
            // anything else, the bundled Logo.png is used.
            if (Data.AppInfo.ServerApplicationInfo_UseGenericApp.GetValueOrDefault(0) == 1)
            {
                string path = System.IO.Path.Combine(Essentials.FileSystem.CacheDirectory, "AppCustomLogo.png");

                if(System.IO.File.Exists(path))
                {
                    Logo = ImageSource.FromFile(path);
                }
                else
                {
                    Logo = ImageSource.FromFile("Logo.png");
                }
            }
            else
            {
                Logo = ImageSource.FromFile("Logo.png");
            }




            // Must run in the constructor, because every validate method and Init dereference
            // _UserName and _Password, which stay null until this creates them.
            AddValidations();
        }

        public bool isVisibleFingerPrint
        {
            get => _isVisibleFingerPrint;
            set
            {
                _isVisibleFingerPrint = value;
                OnPropertyChanged("isVisibleFingerPrint");
            }
        }

        public ValidatableObject<string> UserName
        {
            get => _UserName;
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }

        public ValidatableObject<string> Password
        {
            get => _Password;
            set
            {
                _Password = value;
                OnPropertyChanged("Password");
            }
        }

        public Command LoginCommand { get; set; }
        public Command FingerPrintLoginCommand { get; set; }
        public Command RecoverPasswordCommand { get; set; }
        public Command ValidateUserNameCommand { get; set; }
        public Command ValidatePasswordCommand { get; set; }

        public AuthenticationType BiometricType
        {
            get => _BiometricType;
            set
            {
                _BiometricType = value;
                OnPropertyChanged("BiometricType");
            }
        }

        /// <summary>
        /// Only the user name is validated here, since the password is meant to come from secure
        /// storage once the biometric check passes. If GetAccount finds nothing, whatever is
        /// already in Password is sent.
        /// </summary>
        private async Task FingerPrintLoginCommandAction()
        {
            if (!ValidateUserName())
            {
                return;
            }
            var authResult = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("Inicio de Sesión", "Verifique su Identida"));
            if (authResult.Authenticated)
            {
                string vcUserName = Helpers.Settings.LastUserName;
                // Returns the stored credentials only when the stored user name exactly equals the
                // typed one; for example, a stored "ana" with a typed "Ana" yields null and
                // Password is left unchanged.
                Account Account = await GetAccount(UserName.Value);

                if (Account != null)
                {
                    Password.Value = Account.Password;
                }
                IsBusy = true;
                LoginAppResponse loginAppResponse = null;
                try
                {
                    using (Dialogs.Loading("Autenticando..."))
                    {
                        AnalyticsService.TrackEvent("Ejecutando Login", new Dictionary<string, string> { { "Method", "LoginViewModel.FingerPrintLoginCommandAction()" } });

                        LoginAppRequest LoginAppRequest = new LoginAppRequest()
                        {
                            UserName = _UserName.Value,
                            Password = _Password.Value
                        };

                        loginAppResponse = await _ApiDataService.DoLogin(LoginAppRequest);
                        // Everything from here until the animation command is set runs only on
                        // success. A failed SessionTag falls through to ShowMessageAsync below.
                        if (loginAppResponse.SessionTag.IsSuccessFull)
                        {
                            // The new AppData shares AppInfo and AppVersionInfo with the current
                            // Data and carries the new user. Data.UserInfo is updated as well, so
                            // this instance and later resolutions from the container both see the
                            // logged-in user.
                            AppData AppData = new AppData
                            {
                                AppInfo = this.Data.AppInfo,
                                AppVersionInfo = this.Data.AppVersionInfo,
                                UserInfo = loginAppResponse.UserData
                            };
                            Data.UserInfo = loginAppResponse.UserData;
                            App.Container.Register<AppData>(AppData);

                            // Tags the push-notification device with the login name, display name,
                            // email, customer ID, user ID and company short name returned by the
                            // server.
                            OneSignal.Current.SendTags(new Dictionary<string, string>() { { "LoginName", loginAppResponse.UserData.LoginName }, { "NAME", loginAppResponse.UserData.UserName }, { "EMAIL", loginAppResponse.UserData.Email }, { "CUSTOMERID", loginAppResponse.CustomerId.ToString() }, { "USERID", loginAppResponse.UserData.UserID.ToString() }, { "COMPANY", loginAppResponse.CompanyShortName } });
                            Settings.ApiAuthToken = loginAppResponse.AccessToken;
                            Settings.ApiCustomerID = loginAppResponse.CustomerId;
                            Settings.LastUserName = loginAppResponse.UserData.LoginName;
                            // Required mode checks the token only when AppParams contains the
                            // Parameters_RequireTokenLogin keyword; its value is not examined.
                            // Valid carries on. EnrollmentMode returns with the session kept but
                            // without setting the animation command. Any other result clears the
                            // token and customer ID and runs the auto-logout command.
                            if (TokenMode == TokenModeType.Required)
                            {
                                if (AppData.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RequireTokenLogin"))
                                {
                                    var result = await ValidateToken();
                                    switch (result)
                                    {
                                        case TokenResult.Valid:
                                            break;
                                        case TokenResult.EnrollmentMode:
                                            return;
                                        default:
                                            Settings.ApiAuthToken = "";
                                            Settings.ApiCustomerID = 0;
                                            AppAutoLogOutCommand.Execute(null);
                                            return;
                                    }
                                }
                            }
                            else if (TokenMode == TokenModeType.Optional)
                            {
                                // Optional mode checks a token only for users who have a TFA
                                // secret key. Unlike Required mode, EnrollmentMode here falls into
                                // default and logs the user out.
                                if (!String.IsNullOrEmpty(AppData.UserInfo.TFA_SecretKey))
                                {
                                    if (AppData.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RequireTokenLogin"))
                                    {
                                        var result = await ValidateToken();
                                        switch (result)
                                        {
                                            case TokenResult.Valid:
                                                break;
                                            default:
                                                Settings.ApiAuthToken = "";
                                                Settings.ApiCustomerID = 0;
                                                AppAutoLogOutCommand.Execute(null);
                                                return;
                                        }
                                    }
                                }
                            }
                            // The closure captures loginAppResponse, so ExpiredPassword is read
                            // when the animation ends. Here the menu is taken from
                            // mdp.BindingContext, and its Init is skipped when that is not a
                            // MainMasterDetailViewModel.
                            AnimationHasFinishedCommand = new Command(async () =>
                            {
                                Xamarin.Forms.MasterDetailPage mdp = Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
                                await PopupNavigation.Instance.PopAllAsync(true);
                                var menu = mdp.BindingContext as MainMasterDetailViewModel;

                                if (menu != null)
                                {
                                    await menu.Init();
                                }
                                if (loginAppResponse.UserData.ExpiredPassword)
                                {
                                    await this.NavigateTo<ebank.ViewModels.ChangePasswordViewModel>();
                                }
                                else
                                {
                                    await this.NavigateTo<ebank.ViewModels.HomeViewModel>();
                                }
                                AnimationHasFinishedCommand = null;
                            });

                            
                        }
                    }
                    // Reached on success and on a server-side failure alike, but not after an
                    // exception: in that case only TrackError runs and no message is shown. The
                    // finally still clears IsBusy after this return.
                    await ShowMessageAsync(loginAppResponse?.SessionTag);
                    return;
                }
                catch (Exception ex)
                {
                    AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "LoginViewModel.FingerPrintLoginCommandAction()" } });
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                // Shown when the biometric prompt does not authenticate, with the plugin's own
                // error message.
                await Application.Current.MainPage.DisplayAlert("Error", authResult.ErrorMessage, "Aceptar");
            }
        }

        /// <summary>
        /// Has no await, so it finishes synchronously; the bool from ValidateUserName is discarded.
        /// </summary>
        private async Task ValidateUserNameCommandAction()
        {
            ValidateUserName();
        }

        private async Task ValidatePasswordCommandAction()
        {
            ValidatePassword();
        }

        private void AddValidations()
        {
            _UserName = new ValidatableObject<string>();
            _Password = new ValidatableObject<string>();

            _UserName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Nombre de Usuario Requerido" });
            _Password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Contraseña Requerida" });
        }

        private bool ValidateUserName()
        {
            return _UserName.Validate();
        }

        private bool ValidatePassword()
        {
            return _Password.Validate();
        }

        /// <summary>
        /// Both fields are validated before combining, rather than with &amp;&amp;, so the password
        /// is still validated when the user name fails.
        /// </summary>
        private bool Validate()
        {
            bool isValidUserName = ValidateUserName();
            bool isValidPassword = ValidatePassword();

            return isValidUserName && isValidPassword;
        }

        /// <summary>
        /// The IsBusy check drops repeated taps while a login or recovery call is running;
        /// validation failure returns before IsBusy is set.
        /// </summary>
        private async Task LoginCommandAction()
        {
            if (IsBusy) { return; }
            if (!Validate())
            {
                return;
            }
            IsBusy = true;
            LoginAppResponse loginAppResponse = null;
            try
            {
                using (Dialogs.Loading("Autenticando..."))
                {

                    AnalyticsService.TrackEvent("Ejecutando Login", new Dictionary<string, string> { { "Method", "LoginViewModel.LoginCommand()" } });



                    LoginAppRequest LoginAppRequest = new LoginAppRequest()
                    {
                        UserName = _UserName.Value,
                        Password = _Password.Value
                    };

                    // The password path stamps the request with the server-side application
                    // version ID from Data.
                    LoginAppRequest.SessionTag.AppVersionID = Data.AppVersionInfo.APP_ServerApplicationVersion_Id;

                    loginAppResponse = await _ApiDataService.DoLogin(LoginAppRequest);
                    if (loginAppResponse.SessionTag.IsSuccessFull)
                    {
                        OneSignal.Current.SendTags(new Dictionary<string, string>() { { "LoginName", loginAppResponse.UserData.LoginName }, { "NAME", loginAppResponse.UserData.UserName }, { "EMAIL", loginAppResponse.UserData.Email }, { "CUSTOMERID", loginAppResponse.CustomerId.ToString() }, { "USERID", loginAppResponse.UserData.UserID.ToString() }, { "COMPANY", loginAppResponse.CompanyShortName } });
                        AppData AppData = new AppData
                        {
                            AppInfo = this.Data.AppInfo,
                            AppVersionInfo = this.Data.AppVersionInfo,
                            UserInfo = loginAppResponse.UserData
                        };
                        Data.UserInfo = loginAppResponse.UserData;
                        App.Container.Register<AppData>(AppData);



                        Settings.ApiAuthToken = loginAppResponse.AccessToken;
                        Settings.ApiCustomerID = loginAppResponse.CustomerId;
                        Settings.LastUserName = loginAppResponse.UserData.LoginName;
                        // Same token rules as the fingerprint path: Required checks whenever the
                        // keyword is present and keeps the session on EnrollmentMode, while
                        // Optional checks only users with a TFA secret key and logs out on
                        // anything but Valid.
                        if (TokenMode == TokenModeType.Required)
                        {
                            if (AppData.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RequireTokenLogin"))
                            {
                                var result = await ValidateToken();
                                switch (result)
                                {
                                    case TokenResult.Valid:
                                        break;
                                    case TokenResult.EnrollmentMode:
                                        return;
                                    default:
                                        Settings.ApiAuthToken = "";
                                        Settings.ApiCustomerID = 0;
                                        AppAutoLogOutCommand.Execute(null);
                                        return;
                                }
                            }
                        }
                        else if (TokenMode == TokenModeType.Optional)
                        {
                            if (!String.IsNullOrEmpty(AppData.UserInfo.TFA_SecretKey))
                            {
                                if (AppData.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RequireTokenLogin"))
                                {
                                    var result = await ValidateToken();
                                    switch (result)
                                    {
                                        case TokenResult.Valid:
                                            break;
                                        default:
                                            Settings.ApiAuthToken = "";
                                            Settings.ApiCustomerID = 0;
                                            AppAutoLogOutCommand.Execute(null);
                                            return;
                                    }
                                }
                            }
                        }


                        AnimationHasFinishedCommand = new Command(async () =>
                        {
                            Xamarin.Forms.MasterDetailPage mdp = Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
                            await PopupNavigation.Instance.PopAllAsync(true);
                            var menu = mdp.BindingContext as MainMasterDetailViewModel;

                            if (menu != null)
                            {
                                await menu.Init();
                            }
                            if (loginAppResponse.UserData.ExpiredPassword)
                            {
                                await this.NavigateTo<ebank.ViewModels.ChangePasswordViewModel>();
                            }
                            else
                            {
                                // Asks only when the parameter's value is "1" and RememberPassword
                                // is still "". For example, "Sí" stores "1" and saves the
                                // password, "No" stores "0", and the "Recordar luego" cancel
                                // leaves "" so the question returns on the next login.
                                if ((AppData.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RememberPasswordAllowed" && x.Parameter_Value == "1")))
                                {
                                    if (Settings.RememberPassword == "")
                                    {
                                        var result = await Dialogs.ActionSheetAsync("¿Desea recordar su contraseña?", "Recordar luego", null, null, "Sí", "No");

                                        switch (result)
                                        {
                                            case "Sí":
                                                Settings.RememberPassword = "1";
                                                await Essentials.SecureStorage.SetAsync("Password", Password.Value);
                                                break;

                                            case "No":
                                                Settings.RememberPassword = "0";
                                                break;
                                        }
                                    }
                                }

                                // Sent with customer ID 0 and no campaign definition. When the
                                // server succeeds and returns campaign data, navigation is locked
                                // with CanNavigate = false and the user lands on the tabbed
                                // information form. In every other case, including a failed
                                // response, HomeViewModel opens.
                                CustomerUpdateCampaignAppRequest CustomerUpdateCampaignAppRequest = new CustomerUpdateCampaignAppRequest()
                                {
                                    Cust_Customer_Id = 0,
                                    EBANK_CustomerUpdateCampaignDefinition_Id = null
                                };

                                CustomerUpdateCampaignAppResponse Response = await _ApiDataService.GetCustomerLastDateUpdate(CustomerUpdateCampaignAppRequest);

                                if (Response.SessionTag.IsSuccessFull)
                                {
                                    if (Response.CustomerUpdateCampaignData != null)
                                    {
                                        NavService.CanNavigate = false;
                                        await NavService.NavigateTo<ebank.ViewModels.TabbedFormInformationViewModel>();
                                    }
                                    else
                                    {
                                        await this.NavigateTo<ebank.ViewModels.HomeViewModel>();
                                    }
                                }
                                else
                                {
                                    await this.NavigateTo<ebank.ViewModels.HomeViewModel>();
                                }
                            }
                            // Cleared at the end so the finished-animation handler cannot run its
                            // navigation twice.
                            AnimationHasFinishedCommand = null;
                        });

                        // Runs right after the animation command is assigned, not when it fires.
                        // The login name and password are written to secure storage on every
                        // successful login, whatever the remember choice; GetAccount reads them
                        // for fingerprint login, while Init reads the password back only when
                        // RememberPassword is "1".
                        Settings.LastUserName = loginAppResponse.UserData.LoginName;
                        await Essentials.SecureStorage.SetAsync("UserName", loginAppResponse.UserData.LoginName);
                        await Essentials.SecureStorage.SetAsync("Password", Password.Value);

                        // Records whether the device supports fingerprint authentication; Init
                        // reads this flag to set isVisibleFingerPrint.
                        if (await CrossFingerprint.Current.IsAvailableAsync())
                        {
                            Settings.FingerPrintAvailable = "1";
                        }
                        else
                        {
                            Settings.FingerPrintAvailable = "0";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "LoginViewModel.LoginCommand()" } });
            }
            finally
            {
                IsBusy = false;
            }
            // Runs after the finally, so it also runs after an exception, with a null tag if
            // DoLogin threw. Returns inside the try, such as a failed token check, skip it.
            await ShowMessageAsync(loginAppResponse?.SessionTag);
        }

        /// <summary>
        /// Needs only a valid user name; the recovery request carries no password. It shares the
        /// IsBusy guard with login so the two calls cannot overlap.
        /// </summary>
        private async Task RecoverPasswordAction()
        {
            if (IsBusy) { return; }
            if (!ValidateUserName())
            {
                return;
            }
            IsBusy = true;
            BaseAppResponse baseAppResponse = null;
            try
            {
                using (Dialogs.Loading("Autenticando..."))
                {

                    AnalyticsService.TrackEvent("Ejecutando Login", new Dictionary<string, string> { { "Method", "LoginViewModel.LoginCommand()" } });

                    LoginAppRequest LoginAppRequest = new LoginAppRequest()
                    {
                        UserName = _UserName.Value
                    };

                    LoginAppRequest.SessionTag.AppVersionID = Data.AppVersionInfo.APP_ServerApplicationVersion_Id;
                    baseAppResponse = await _ApiDataService.RecoverPassword(LoginAppRequest);
                }
                // Called inside the try, so an exception from RecoverPassword skips the message
                // and only TrackError runs.
                await ShowMessageAsync(baseAppResponse?.SessionTag, true);
                return;
            }
            catch (Exception ex)
            {
                AnalyticsService.TrackError(ex, new Dictionary<string, string> { { "Method", "LoginViewModel.LoginCommand()" } });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Prefills the user name from Settings.LastUserName and restores the saved password only
        /// when remembering is allowed and was accepted. Then it shows the fingerprint button from
        /// the flag saved at the last password login.
        /// </summary>
        public override async Task Init()
        {
            App.CheckOnlineStatus(_ApiDataService, Data);
            _authService.SaveLogin("", "");

            UserName.Value = Helpers.Settings.LastUserName;
            if (Data.AppInfo.AppParams.Any(x => x.Parameter_KeyWord == "Parameters_RememberPasswordAllowed" && x.Parameter_Value == "1"))
            {
                if (Settings.RememberPassword == "1")
                {
                    Password.Value = await Essentials.SecureStorage.GetAsync("Password");
                }
            }
            if (Settings.FingerPrintAvailable == "1")
            {
                isVisibleFingerPrint = true;
            }
            else
            {
                isVisibleFingerPrint = false;
            }
            // Written to the backing field, so no PropertyChanged is raised for BiometricType.
            _BiometricType = await CrossFingerprint.Current.GetAuthenticationTypeAsync();
        }

        /// <summary>
        /// Returns null when no user name is stored, when it differs from pvcUserName, or when no
        /// password is stored. For example, a stored "ana" with a stored password and pvcUserName
        /// "ana" gives an Account with both values.
        /// </summary>
        public async Task<Account> GetAccount(string pvcUserName)
        {
            Account result = null;
            string vlcUserName = await Essentials.SecureStorage.GetAsync("UserName");
            if (!string.IsNullOrEmpty(vlcUserName) && vlcUserName == pvcUserName)
            {
                string vlcPassWord = await Essentials.SecureStorage.GetAsync("Password");
                if (!string.IsNullOrEmpty(vlcPassWord))
                {
                    result = new Account
                    {
                        UserName = vlcUserName,
                        Password = vlcPassWord
                    };
                }
            }
            return result;
        }
    }
}
