/*
 * Base for view models: it holds the navigation, analytics and dialog services and the shared
 * AppData, raises property changes, and offers helpers that subclasses call. The helpers swap the
 * flyout's detail page on navigation, report a BaseCallInfo result as alerts, show and remove a
 * single status popup, check a one-time code against the user's stored secret key, and reset state
 * on automatic log-out. The popup helpers share _LottiePage, and ShowMessageAsync and ShowLottie
 * change behavior once AnimationHasFinishedCommand is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ebank.DataBase;
using ebank.Helpers;
using ebank.Models.Base;
using ebank.Models.Enum;
using ebank.Services;
using Lottie.Forms;
using OtpNet;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace ebank.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Milliseconds ShowLottie waits in Restart mode before finishing.
        /// </summary>
        private const int AnimationLength = 1500;

        private bool _IsBusy;
        private bool _IsRefreshing;
        private string _Title;
        private byte[] _Photo;
        private List<FFImageLoading.Work.ITransformation> _ProfileTransformations = new List<FFImageLoading.Work.ITransformation>();
        /// <summary>
        /// The one popup ShowLottie is currently showing; RemoveLottieAsync clears it.
        /// </summary>
        private PopupPage _LottiePage;

        #endregion

        #region Constructors

        protected BaseViewModel(INavService navService, IAnalyticsService analyticsService, IUserDialogs dialogs, IPathService dbPathService, AppData data)
        {
            NavService = navService;
            AnalyticsService = analyticsService;
            Dialogs = dialogs;
            Data = data;

            // Four commands are wired here; AnimationHasFinishedCommand, LoadProfilePhoto and
            // GoToSettings stay null until something else assigns them.
            HomeCommand = new Command(async () => await NavigateTo<HomeViewModel>());
            LogOutCommand = new Command(async () => await NavigateTo<LogOutViewModel>());
            AppAutoLogOutCommand = new Command(async () => await AppAutoLogOutAsync());
            TapCommand = new Command<List<ShowCaseViewModel>>(async steps => await ShowCaseAsync(steps));
        }

        #endregion

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        public INavService NavService { get; }
        public IAnalyticsService AnalyticsService { get; }
        public IUserDialogs Dialogs { get; }
        public AppData Data { get; set; }

        public bool IsBusy
        {
            get => _IsBusy;
            set
            {
                _IsBusy = value;
                OnPropertyChanged();
            }
        }

        public bool IsRefreshing
        {
            get => _IsRefreshing;
            set
            {
                _IsRefreshing = value;
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get => _Title;
            set
            {
                _Title = value;
                OnPropertyChanged();
            }
        }

        public byte[] Photo
        {
            get => _Photo;
            set
            {
                _Photo = value;
                OnPropertyChanged();
            }
        }

        public List<FFImageLoading.Work.ITransformation> ProfileTransformations
        {
            get => _ProfileTransformations;
            set
            {
                _ProfileTransformations = value;
                OnPropertyChanged();
            }
        }

        public TokenModeType TokenMode { get; set; }
        public Totp OTP { get; set; }

        public Command TapCommand { get; set; }
        public Command HomeCommand { get; set; }
        public Command LogOutCommand { get; set; }
        public Command AppAutoLogOutCommand { get; set; }
        public Command AnimationHasFinishedCommand { get; set; }
        public Command LoadProfilePhoto { get; set; }
        public Command GoToSettings { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing by default; subclasses override it to load their data.
        /// </summary>
        public virtual Task Init()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters above pass no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// ChangeRoot builds the target page, which then becomes the flyout's detail inside a new
        /// NavigationPage; XamarinFormsNav is repointed at that page so later pushes land on the
        /// new stack. The cast needs MainPage to be a FlyoutPage, and the flyout menu is closed
        /// afterwards.
        /// </summary>
        public async Task NavigateTo<TVM>() where TVM : BaseViewModel
        {
            await NavService.ChangeRoot<TVM>();
            var flyout = (FlyoutPage)Application.Current.MainPage;
            flyout.Detail = new NavigationPage(NavService.page);
            NavService.XamarinFormsNav = flyout.Detail.Navigation;
            flyout.IsPresented = false;
        }

        public async Task ShowMessageAsync(BaseCallInfo sessionTag, bool showSuccessMessage = false)
        {
            // A null tag means no usable response arrived, so a generic communication error is
            // shown.
            if (sessionTag == null)
            {
                await Dialogs.AlertAsync("Problema de Comunicación. Intente de nuevo más tarde...", "Error", "Aceptar");
                return;
            }

            if (!sessionTag.IsSuccessFull)
            {
                string message = sessionTag.Message;
                if (sessionTag.Validations != null && sessionTag.Validations.Count > 0)
                {
                    // Joins the message and validations one per line, dropping empty entries:
                    // Message "Error" with Validations ["A", ""] gives "Error" and "A" on two
                    // lines.
                    message = string.Join(Environment.NewLine, new[] { message }.Concat(sessionTag.Validations).Where(x => !string.IsNullOrEmpty(x)));
                }
                await Dialogs.AlertAsync(message, "Error", "Aceptar");
                return;
            }

            if (showSuccessMessage && !string.IsNullOrEmpty(sessionTag.Message))
            {
                await Dialogs.AlertAsync(sessionTag.Message, "Información", "Aceptar");
            }

            // On success the success.json animation plays whenever AnimationHasFinishedCommand is
            // set, with or without the information alert.
            if (AnimationHasFinishedCommand != null)
            {
                await ShowLottie("success.json", RepeatMode.Restart);
            }
        }

        public Task ShowLottie()
        {
            // The cloud animation in Reverse mode stays up until RemoveLottieAsync is called.
            return ShowLottie("cloud.json", RepeatMode.Reverse);
        }

        public async Task ShowLottie(string animationFile, RepeatMode mode)
        {
            // Removing any current popup first keeps at most one tracked.
            await RemoveLottieAsync();
            // The popup shows the file name without extension, e.g. "success.json" becomes
            // "success", and binds to this view model.
            _LottiePage = new PopupPage
            {
                BindingContext = this,
                Content = new Label { Text = System.IO.Path.GetFileNameWithoutExtension(animationFile) }
            };
            await PopupNavigation.Instance.PushAsync(_LottiePage);

            // Only Restart waits AnimationLength (1500 ms), then hands off to
            // AnimationHasFinishedCommand if set or removes the popup itself; any other mode
            // returns right after the push.
            if (mode == RepeatMode.Restart)
            {
                await Task.Delay(AnimationLength);
                if (AnimationHasFinishedCommand != null)
                {
                    AnimationHasFinishedCommand.Execute(null);
                }
                else
                {
                    await RemoveLottieAsync();
                }
            }
        }

        public async Task RemoveLottieAsync()
        {
            // The field is cleared before the await, so a call running meanwhile finds nothing to
            // remove; the stack check skips a page already popped elsewhere, such as by
            // PopAllAsync.
            var page = _LottiePage;
            _LottiePage = null;
            if (page != null && PopupNavigation.Instance.PopupStack.Contains(page))
            {
                await PopupNavigation.Instance.RemovePageAsync(page);
            }
        }

        public Task<TokenResult> ValidateToken(int tokenRequired)
        {
            // 0 means no token is needed and no prompt appears; any other value prompts.
            if (tokenRequired == 0)
            {
                return Task.FromResult(TokenResult.Valid);
            }
            return ValidateToken();
        }

        public async Task<TokenResult> ValidateToken()
        {
            string secretKey = Data?.UserInfo?.TFA_SecretKey;
            // Without a stored key no code can be made, so the main page's view model runs
            // GoToSettings and EnrollmentMode returns without a prompt.
            if (string.IsNullOrEmpty(secretKey))
            {
                ((BaseViewModel)Application.Current.MainPage.BindingContext).GoToSettings.Execute(null);
                return TokenResult.EnrollmentMode;
            }

            InitOTP(secretKey);
            var result = await Dialogs.PromptAsync(new PromptConfig
            {
                Title = "GARTELIN Token",
                Message = "Digite el código de 6 dígitos generado por la App de Gartelin Token",
                InputType = InputType.Number,
                OkText = "Aceptar",
                CancelText = "Cancelar"
            });
            // Cancelling returns Invalid with no error alert.
            if (!result.Ok)
            {
                return TokenResult.Invalid;
            }
            // Blank input or a code failing the TOTP check shows an alert; the text is trimmed
            // first so stray spaces do not fail it.
            if (string.IsNullOrEmpty(result.Text) || !OTP.VerifyTotp(result.Text.Trim(), out long timeStepMatched))
            {
                await Dialogs.AlertAsync("Gartelin Token no pudo ser validado. Intente de nuevo...", "Error", "Aceptar");
                return TokenResult.Invalid;
            }
            return TokenResult.Valid;
        }

        public void InitOTP(string seed)
        {
            // The seed is Base32 text; its decoded bytes form the TOTP key with Otp.NET's default
            // step and digit count.
            OTP = new Totp(Base32Encoding.ToBytes(seed));
        }

        private async Task AppAutoLogOutAsync()
        {
            // Clearing the API token and customer id drops the session; then every popup closes,
            // the root becomes the news carousel, and the flyout's own view model reruns Init.
            Settings.ApiAuthToken = string.Empty;
            Settings.ApiCustomerID = 0;
            await PopupNavigation.Instance.PopAllAsync(true);
            await NavigateTo<NewsCarouselViewModel>();
            var flyout = (FlyoutPage)Application.Current.MainPage;
            await ((BaseViewModel)flyout.BindingContext).Init();
        }

        private async Task ShowCaseAsync(List<ShowCaseViewModel> steps)
        {
            if (steps == null)
            {
                return;
            }
            // Only steps whose Action is "SHOW" and that have text give an alert, one at a time in
            // list order; the other step fields go unused here.
            foreach (var step in steps.Where(x => x.Action == "SHOW" && !string.IsNullOrEmpty(x.ViewTex)))
            {
                await Dialogs.AlertAsync(step.ViewTex, "Ayuda", "Siguiente");
            }
        }

        #endregion
    }
}
