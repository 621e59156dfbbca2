/*
 * Covers what the logged-in home area shows: news and recent activity, the pending terms gate, the
 * digital card, notifications, the monthly statement PDF and fee statements. Each test starts a
 * fresh service through PhoneSteps. Tests that change the seed data do so under state.Sync before
 * logging in, so the app sees the change from its first request.
 */
using System;
using System.Linq;
using CoreService;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ebank.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeShowsNewsAndRecentActivityAndOpensANewsDetail()
        {
            using var phone = PhoneSteps.Start();
            var home = phone.LogIn();
            Assert.Contains("Bienvenido ana", home);
            Assert.Contains("Depósito de salario", home);
            // Two news items are seeded; index 1 below is the second.
            Assert.Contains("[CarouselView carousel] 2 items", home);

            var detail = phone.Run("item carousel 1");
            Assert.Contains("(BusinessNewsDetailPage)", detail);
            Assert.Contains("Farmacia Salud: envío gratis", detail);
            // Only the "Vigencia " prefix is checked, not the period after it.
            Assert.Contains("Vigencia ", detail);
        }

        [Fact]
        public void PendingTermsMustBeCheckedAndAcceptedBeforeHome()
        {
            using var phone = PhoneSteps.Start();
            // With termsAccepted false the customer's accepted id is left as seeded, so login
            // stops on the terms page instead of home.
            Assert.Contains("(TermAndConditionsPage)", phone.LogIn(termsAccepted: false));

            // Accepting is refused until swtTermAndConditions is checked.
            Assert.Contains("Debe marcar la casilla de términos y condiciones", phone.Run("tap Aceptar Términos"));
            phone.Run("answer Aceptar");
            phone.Run("check swtTermAndConditions");
            phone.Run("tap Aceptar Términos");
            Assert.Contains("Proceso realizado con éxito", phone.Run("answer Aceptar"));
            // Two confirmations follow acceptance: the success message, then the move to HomePage.
            Assert.Contains("(HomePage)", phone.Run("answer Aceptar"));

            var state = phone.Service.State;
            lock (state.Sync)
            {
                // Acceptance is stored as the id of the current terms record, the same value LogIn
                // copies when termsAccepted is true.
                Assert.Equal((int)state.Data["TermAndConditions"]["EBANK_TermAndConditions_Id"], (int)state.Customer("ana")["AcceptedTermAndConditions_Id"]);
            }
        }

        [Fact]
        public void DigitalCardShowsTheCustomersData()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            var card = phone.Run("tap xDigitalCard");
            Assert.Contains("(DigitalCardPage)", card);
            Assert.Contains("Ana Lucía Mora Solís", card);
            Assert.Contains("Identificación: 1-1234-0567", card);
        }

        [Fact]
        public void OpeningANotificationShowsItsBodyAndMarksItRead()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            // Two notifications are seeded, the same count the menu badge shows in
            // ProgramStartTests.
            Assert.Contains("[ListView xNotificationList] 2 items", phone.Open("Notificaciones"));

            var body = phone.Run("item xNotificationList 0");
            Assert.Contains("(PopupInvoicePage)", body);
            Assert.Contains("[Label xInvoice] Se acreditaron ₡150 000", body);

            // Closing the popup refreshes the list, which now holds only the one still unopened.
            Assert.Contains("[ListView xNotificationList] 1 item", phone.Run("tap xClose"));
            Assert.Contains("Notificaciones | 1", phone.Run("menu"));
            var state = phone.Service.State;
            lock (state.Sync)
            {
                // Opening moves a notification off open status 0, so exactly one stays at 0.
                Assert.Equal(1, CoreState.List(state.Customer("ana"), "Notifications").Count(n => (int?)n["PushNotificationOutbox_OpenStatus"] == 0));
            }
        }

        [Fact]
        public void StatementOfAMonthShowsItsPagesAndTheHostGetsThePdf()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Estado de cuenta");
            // Pressing the icon button before viewing only has to raise no error.
            Assert.DoesNotContain("[Error]", phone.Run("tap (icon f061)"));
            Assert.Contains("[Label] 1/2", phone.Run("tap btnView"));
            // After viewing, the same icon button moves from page 1 of 2 to page 2 of 2.
            Assert.Contains("[Label] 2/2", phone.Run("tap (icon f061)"));
            // The host receives a file named by the current year and month in yyyyMM form, so the
            // expected name changes with the month the test runs.
            Assert.Contains(DateTime.Today.ToString("yyyyMM") + ".pdf", phone.Run("tap btnDownload"));

            // A month with no movements: the statement still has its one page of balances.
            phone.Run("pick xYearPicker " + (DateTime.Today.Year - 1));
            // Picker index 0 is the first month of the previous year, chosen as a month with no
            // seeded movements.
            phone.Run("pick xMonthPicker 0");
            var empty = phone.Run("tap btnView");
            Assert.Contains("[Label] 1/1", empty);
            Assert.DoesNotContain("[Alert]", empty);
        }

        [Fact]
        public void FeeStatementAndManagementFeesFollowTheChosenStatus()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            var statement = phone.Open("Estado de cuotas");
            Assert.Contains("[Label] 1/1", statement);
            // The statement page is shown with pinch zoom; going back returns to the status
            // choice.
            Assert.Contains("pinch-zoom-gesture", statement);
            phone.Run("back");
            phone.Run("pick xStatus Pagadas");
            Assert.DoesNotContain("[Alert]", phone.Run("tap xViewButton"));

            var fees = phone.Open("Mis cuotas");
            // CF-2026-11 is pending and CF-2026-01 paid, so each status list shows one and hides
            // the other.
            Assert.Contains("CF-2026-11", fees);
            Assert.DoesNotContain("CF-2026-01", fees);
            fees = phone.Run("pick Pendientes Pagadas");
            Assert.Contains("CF-2026-01", fees);
            Assert.DoesNotContain("CF-2026-11", fees);
        }

        [Fact]
        public void FeeStatementOfAStatusWithNoFeesShowsTheServicesMessage()
        {
            using var phone = PhoneSteps.Start();
            var state = phone.Service.State;
            lock (state.Sync)
            {
                var fees = CoreState.List(state.Customer("ana"), "Fees");
                // Status type 2 is the one listed under "Pagadas", so removing those fees leaves
                // that status empty; ToList takes a snapshot so the removals do not alter the
                // array while it is enumerated.
                foreach (var paid in fees.OfType<JObject>().Where(f => (int)f["MFEE_CustomerFeeStatusType_Id"] == 2).ToList())
                {
                    paid.Remove();
                }
            }
            phone.LogIn();
            phone.Open("Estado de cuotas");
            phone.Run("back");
            phone.Run("pick xStatus Pagadas");
            // With no paid fees the service's own message is shown instead of a statement.
            Assert.Contains("No hay cuotas para el estado indicado.", phone.Run("tap xViewButton"));
        }
    }
}
