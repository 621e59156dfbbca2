/*
 * Covers password change, expired-password login and token activation through the phone session.
 * After each screen reports success or failure, the test checks what the service stored under
 * state.Sync. The token test reads the base32 seed from the activation screen and computes codes
 * with OtpNet's Totp, so it relies on the test and the service agreeing on the clock. Code and
 * WrongCode derive the current and a wrong code from that seed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using OtpNet;
using Xunit;

namespace ebank.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void ChangedPasswordIsTheOnlyOneThatLogsIn()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Cambiar Contraseña");
            phone.Run("type txtNewPassword Nueva.2027");
            phone.Run("type txtPasswordConfirmation Nueva.2027");
            phone.Run("tap btnConfirm");
            Assert.Contains("Proceso realizado con éxito", phone.Run("answer Aceptar"));
            Assert.Contains("(HomePage)", phone.Run("answer Aceptar"));

            // After logging out, the old password must be refused and the new one accepted, which
            // shows the change reached the service and not only the screen.
            Assert.Contains("(NewsCarouselPage)", phone.Open("Cerrar Sesión"));
            phone.Run("tap btnLogin");
            phone.Run("type UserName ana");
            phone.Run("type Password " + PhoneSteps.Password);
            Assert.Contains("Usuario o contraseña incorrectos.", phone.Run("tap btnLogin"));
            phone.Run("answer Aceptar");
            phone.Run("type Password Nueva.2027");
            Assert.Contains("(HomePage)", phone.Run("tap btnLogin"));
        }

        [Fact]
        public void ChangePasswordMistakesShowTheirMessageAndKeepThePassword()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Cambiar Contraseña");
            phone.Run("type txtNewPassword Nueva.2027");
            phone.Run("type txtPasswordConfirmation Nueva.2028");
            Assert.Contains("Contraseña y su confirmación no coinciden", phone.Run("tap btnConfirm"));
            phone.Run("answer Aceptar");

            phone.Run("type txtNewPassword nueva");
            phone.Run("type txtPasswordConfirmation nueva");
            phone.Run("tap btnConfirm");
            // A matching five-character password passes the screen's check but is refused by the
            // service's 8–20 length rule. The stored password must stay PhoneSteps.Password after
            // both attempts.
            Assert.Contains("[Alert] Error / La contraseña debe tener entre 8 y 20 caracteres.", phone.Run("answer Aceptar"));

            var state = phone.Service.State;
            lock (state.Sync)
            {
                Assert.Equal(PhoneSteps.Password, (string)state.Customer("ana")["Password"]);
            }
        }

        [Fact]
        public void ExpiredPasswordGoesToChangePasswordFirst()
        {
            using var phone = PhoneSteps.Start();
            phone.Run("tap btnLogin");
            phone.Run("type UserName beto");
            phone.Run("type Password Beto.2025");
            // beto's expired password sends login straight to the change-password page instead of
            // home. After the change, the ExpiredPassword flag must be false.
            Assert.Contains("(ChangePasswordPage)", phone.Run("tap btnLogin"));

            phone.Run("type txtNewPassword Beto.2027x");
            phone.Run("type txtPasswordConfirmation Beto.2027x");
            phone.Run("tap btnConfirm");
            Assert.Contains("Proceso realizado con éxito", phone.Run("answer Aceptar"));
            var state = phone.Service.State;
            lock (state.Sync)
            {
                Assert.False((bool)state.Customer("beto")["User"]["ExpiredPassword"]);
            }
        }

        [Fact]
        public void TokenActivationThenATokenOperationTakesOnlyTheCurrentCode()
        {
            using var phone = PhoneSteps.Start();
            var state = phone.Service.State;
            lock (state.Sync)
            {
                var statement = state.List("MenuCategories").OfType<JObject>().First(m => (string)m["PageName"] == "CustomerStatementPage");
                // The flag is set before login so that the menu loaded afterwards asks for the
                // token on the statement entry.
                statement["ERP_MenuItem_TokenRequired"] = 1;
            }
            phone.LogIn();
            Assert.Contains("se abrirá la App de Token para su activación", phone.Open("Estado de cuenta"));
            var activation = phone.Run("answer");
            Assert.Contains("(TokenActivationPage)", activation);
            // The seed is the run of base32 characters (A–Z, 2–7) after Key= in the activation
            // screen's text. It must equal the TFA_SecretKey the service stores once activation
            // succeeds.
            var seed = Regex.Match(activation, @"sibutoken://data\?Key=([A-Z2-7]+)").Groups[1].Value;
            var totp = new Totp(Base32Encoding.ToBytes(seed));

            phone.Run("type txtCode 12345");
            // A five-digit code is refused by the screen on length alone.
            Assert.Contains("Debe digitar o pegar un Token de 6 digitos", phone.Run("tap Confirmar Token"));
            phone.Run("answer");
            phone.Run("type txtCode " + Code(totp));
            Assert.Contains("GARTELIN Token activado exitosamente.", phone.Run("tap Confirmar Token"));
            phone.Run("answer");
            lock (state.Sync)
            {
                Assert.Equal(seed, (string)state.Customer("ana")["User"]["TFA_SecretKey"]);
            }

            phone.Open("Estado de cuenta");
            // With a token active, opening the statement prompts for a code. A wrong code is
            // refused, and a second opening prompts again and accepts the current one.
            Assert.Contains("Gartelin Token no pudo ser validado", phone.Run("answer " + WrongCode(totp)));
            phone.Run("answer Aceptar");
            Assert.Contains("[Prompt] GARTELIN Token", phone.Open("Estado de cuenta"));
            Assert.Contains("(CustomerStatementPage)", phone.Run("answer " + Code(totp)));
        }

        // The code the token app shows now, taken away from the end of its 30-second step.
        private static string Code(Totp totp)
        {
            // With under 3 seconds left in the step, waiting 3.5 s moves into the next step. This
            // keeps a code from being computed just before it changes and then checked after.
            if (totp.RemainingSeconds() < 3)
            {
                Thread.Sleep(3500);
            }
            return totp.ComputeTotp();
        }

        private static string WrongCode(Totp totp)
        {
            // Adds one to the current code, wraps at 1,000,000 and pads to six digits, so 999999
            // becomes 000000 and the result always differs from the current code.
            return ((int.Parse(Code(totp)) + 1) % 1000000).ToString("D6");
        }
    }
}
