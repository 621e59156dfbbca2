/*
 * Covers the app before and around login: the news and exchange rate start page, login and its
 * errors, password recovery, fingerprint login, the logged-in and logged-out menus, the about
 * page, and company search for a generic app. The last test builds its own service and session
 * instead of PhoneSteps.Start, sets the generic app flag before the session starts, and the app
 * then opens on company search.
 */
using System;
using CoreService;
using Phone;
using Xunit;

namespace ebank.Tests
{
    public class ProgramStartTests
    {
        [Fact]
        public void StartShowsTheNewsAndTheRatesAndOpensANewsItem()
        {
            using var phone = PhoneSteps.Start();
            var screen = phone.Screen();
            Assert.Contains("(NewsCarouselPage)", screen);
            // The start page shows the dollar buying rate next to the news.
            Assert.Contains("Dólares $ Compra: ¢505.20", screen);

            screen = phone.Run("tap Ver");
            Assert.Contains("(NewsItemDetailPage)", screen);
            Assert.Contains("Abra su plan navideño", screen);
        }

        [Fact]
        public void LoginLandsOnHomeAndTheMenuShowsTheServicesCategories()
        {
            using var phone = PhoneSteps.Start();
            Assert.Contains("(HomePage)", phone.LogIn());

            var menu = phone.Run("menu");
            Assert.Contains("Pago de servicios", menu);
            Assert.Contains("Cerrar Sesión", menu);
            // The badge counts the two seeded notifications.
            Assert.Contains("Notificaciones | 2", menu);
        }

        [Fact]
        public void LoginMistakesShowTheServicesMessageOrTheScreensOwnCheck()
        {
            using var phone = PhoneSteps.Start();
            phone.Run("tap btnLogin");
            phone.Run("type UserName ana");
            phone.Run("type Password nope");
            // A wrong password brings the service's message as an alert.
            Assert.Contains("[Alert] Error / Usuario o contraseña incorrectos.", phone.Run("tap btnLogin"));

            phone.Run("answer Aceptar");
            phone.Run("type UserName ");
            var screen = phone.Run("tap btnLogin");
            Assert.Contains("Nombre de Usuario Requerido", screen);
            // An empty user name is caught by the login screen itself, with no alert.
            Assert.DoesNotContain("[Alert]", screen);
        }

        [Fact]
        public void RecoverPasswordForTheUserTyped()
        {
            using var phone = PhoneSteps.Start();
            phone.Run("tap btnLogin");
            phone.Run("type UserName ana");
            // Recovery uses the user name typed on the login screen, and the message names the
            // customer's e-mail address.
            Assert.Contains("Se envió una contraseña temporal al correo ana.mora@correo.example.", phone.Run("tap btnRecoverPassword"));
        }

        [Fact]
        public void FingerprintLoginAfterAFirstLogin()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            // Fingerprint login is tried after a successful login, logout and return to the login
            // page.
            phone.Open("Cerrar Sesión");
            phone.Open("Iniciar Sesión");

            phone.Run("tap Huella");
            // A failed fingerprint shows an error alert that must be dismissed before trying
            // again.
            Assert.Contains("[Alert] Error / Huella no reconocida", phone.Run("finger fail"));
            phone.Run("answer Aceptar");
            phone.Run("tap Huella");
            Assert.Contains("(HomePage)", phone.Run("finger ok"));
        }

        [Fact]
        public void MenuSwitchesTheDetailAndLogoutBringsBackTheLoggedOutMenu()
        {
            using var phone = PhoneSteps.Start();
            // Iniciar Sesión is in the logged-out menu, so the page opens before LogIn runs.
            Assert.Contains("(LoginPage)", phone.Open("Iniciar Sesión"));
            phone.LogIn();
            Assert.Contains("(SavingsHomePage)", phone.Open("Ahorros"));

            Assert.Contains("(NewsCarouselPage)", phone.Open("Cerrar Sesión"));
            var menu = phone.Run("menu");
            Assert.Contains("Iniciar Sesión", menu);
            // After logout the menu drops customer areas such as Ahorros.
            Assert.DoesNotContain("Ahorros", menu);
        }

        [Fact]
        public void AboutShowsTheApplication()
        {
            using var phone = PhoneSteps.Start();
            var screen = phone.Open("Info App");
            Assert.Contains("(AboutPage)", screen);
            Assert.Contains("Versión 3.1.0", screen);
        }

        [Fact]
        public void CompanySearchOfAGenericAppByNameAndByQr()
        {
            using var service = CoreServiceHost.Start();
            // The flag is set to 1 before the session starts, so the app opens on company search.
            service.State.Data["App"]["AppInfo"]["ServerApplicationInfo_UseGenericApp"] = 1;
            using var phone = PhoneSession.Start(apiUrl: service.BaseUrl);
            Assert.Contains("(SearchCompanyPage)", phone.Screen());

            phone.Run("type \"Buscar Compañía\" Nadie");
            // A name with no match is reported with the name in quotes.
            Assert.Contains("No se encontró la compañía \"Nadie\".", phone.Run("tap xSearch"));
            phone.Run("answer Aceptar");

            phone.Run("tap Búsqueda por Código QR");
            // Scanning a company's QR code selects it and leads to its news start page, after
            // which the menu offers changing company.
            var screen = phone.Run("scan Coopeana");
            Assert.Contains("(NewsCarouselPage)", screen);
            Assert.Contains("Cambiar Compañía", phone.Run("menu"));
        }
    }
}
