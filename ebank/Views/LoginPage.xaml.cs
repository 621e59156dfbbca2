/*
 * Runs the login page's entrance animation and builds a timed walkthrough of its controls. On
 * appearing, a background task fades in the logo and three sections one after another, then pulses
 * the recognition label until OnDisappearing clears the Animation flag. Meanwhile the view model
 * is initialized, and its fingerprint flag and biometric type decide whether the toolbar items
 * stay and which glyph the label shows. FillCaseView then rebuilds the list of SHOW/HIDE steps,
 * which a tap hands to the view model's TapCommand.
 */
using ebank.Animations;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : GradientContentPage
    {
        /// <summary>
        /// Running offset stamped on each walkthrough step: a SHOW step adds 5 after it and a HIDE
        /// step adds 0.1. FillCaseView resets it to 0 when it finishes.
        /// </summary>
        private double time = 0;
        private List<ShowCaseViewModel> CaseViewList = new List<ShowCaseViewModel>();
        public LoginPage()
        {
            InitializeComponent();
            // On iOS this keeps the page content inside the safe-area insets; other platforms
            // ignore it.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        /// <summary>
        /// Null when the BindingContext is missing or is not a LoginViewModel.
        /// </summary>
        private LoginViewModel _vm
        {
            get { return BindingContext as LoginViewModel; }
        }

        public bool Animation { get; set; }
        // Override the OnAppearing method to run our animation code.
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            Animation = true;
            // Not awaited, so the fade-ins and the pulse loop run while the view model initializes
            // below.
            Task.Run(async () =>
            {
                await CustomViewAnimation.FadeAnimY(logo);
                await CustomViewAnimation.FadeAnimY(LoginSection);
                await CustomViewAnimation.FadeAnimY(LoginButtonSection);
                await CustomViewAnimation.FadeAnimY(PasswordButtonSection);
                // Captures the starting scale so each pulse grows by 20% and returns to the same
                // size instead of compounding.
                var vlnScale = lblRecognition.Scale;
                // The flag is only checked between cycles, so after OnDisappearing the current
                // 1000 ms pulse still finishes before the loop ends.
                while (Animation)
                {
                    await lblRecognition.ScaleTo(vlnScale * 1.20, 500);
                    await lblRecognition.ScaleTo(vlnScale, 500);
                }
            });
            if (_vm != null)
            {
                await _vm.Init();
                // With no fingerprint option the toolbar items are removed and no icon is chosen.
                if (!_vm.isVisibleFingerPrint)
                    ToolbarItems.Clear();
                else
                {
                    switch (_vm.BiometricType)
                    {
                        case Plugin.Fingerprint.Abstractions.AuthenticationType.Fingerprint:
                            lblRecognition.Text = "\uF577"; //Icono de huella digital
                            break;
                        case Plugin.Fingerprint.Abstractions.AuthenticationType.Face:
                            lblRecognition.Text = "\uF030"; //Icono de carita feliz
                            break;
                        // Any other biometric type also removes the toolbar items.
                        default:
                            ToolbarItems.Clear();
                            break;
                    }
                }

            }

            // Runs after Init so isVisibleFingerPrint is already set. It reads _vm without the
            // null check used above.
            FillCaseView();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Animation = false;
        }

        public void FillCaseView()
        {
            // Clearing first keeps repeated appearances from appending a second copy of the steps.
            CaseViewList.Clear();
            ShowCaseViewModel user = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = UserName,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingrese su cédula o identificación aquí.",
                time = time
            };
            CaseViewList.Add(user);
            // With the fingerprint step included, the offsets run 0, 5, 5.1, 10.1, 10.2, 15.2,
            // 15.3, 20.3, 20.4 and 25.4.
            time += 5;
            ShowCaseViewModel userHide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(userHide);
            time += 0.1;
            ShowCaseViewModel password = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = Password,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Bottom,
                ViewTex = "⇑ \n Ingrese su contraseña aquí.",
                time = time
            };
            CaseViewList.Add(password);
            time += 5;
            ShowCaseViewModel passwordHide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(passwordHide);
            time += 0.1;
            ShowCaseViewModel lblLogin = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = LoginButtonSection,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = "Para iniciar sesión. \n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(lblLogin);
            time += 5;
            ShowCaseViewModel lblLoginHide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(lblLoginHide);
            time += 0.1;
            // The fingerprint SHOW step and its 5 increment are only added when the option is
            // visible.
            if (_vm.isVisibleFingerPrint)
            {
                ShowCaseViewModel lblFinger = new ShowCaseViewModel
                {
                    Action = "SHOW",
                    ViewName = lblRecognition,
                    TextHorizontalPosition = HorizontalPosition.Center,
                    TextVerticalPosition = VerticalPosition.Top,
                    ViewTex = "Otra opción es el ingreso por huella dactilar o reconocimiento facial. \n Para iniciar sesión. \n ⇓",
                    time = time
                };
                CaseViewList.Add(lblFinger);
                time += 5;
            }
            // This HIDE step is added either way. Without the fingerprint step it lands at 15.3,
            // and the recover-password steps fall at 15.4 and 20.4.
            ShowCaseViewModel lblFingerHide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(lblFingerHide);
            time += 0.1;
            ShowCaseViewModel lblRecoverPassword = new ShowCaseViewModel
            {
                Action = "SHOW",
                ViewName = PasswordButtonSection,
                TextHorizontalPosition = HorizontalPosition.Center,
                TextVerticalPosition = VerticalPosition.Top,
                ViewTex = " \n En caso de olvidar su contraseña para enviar correo de recuperación.\n Haga clic aquí. \n ⇓",
                time = time
            };
            CaseViewList.Add(lblRecoverPassword);
            time += 5;
            ShowCaseViewModel lblRecoverPasswordHide = new ShowCaseViewModel
            {
                Action = "HIDE",
                time = time
            };
            CaseViewList.Add(lblRecoverPasswordHide);
            // Resetting lets the next call start again from 0.
            time = 0;
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Passes the list as last built by FillCaseView; before the first OnAppearing it is
            // empty.
            _vm.TapCommand.Execute(CaseViewList);
        }
    }
}
