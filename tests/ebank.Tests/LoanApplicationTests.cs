/*
 * Walks the loan application flow: choosing an available amount creates a draft application, the
 * request screen derives the quota from the term or the term from the quota, the analysis applies
 * the credit rules, and approval creates a new loan while liquidating any refunded one.
 * StartApplication brings a session up to the refund question, and Loan finds a loan of the seed
 * customer by operation id.
 */
using System.Linq;
using CoreService;
using Phone;
using Xunit;

namespace ebank.Tests
{
    public class LoanApplicationTests
    {
        // Loans > Solicitar crédito > the personal loan's available amount; the app then asks whether to refund loans.
        private static string StartApplication(PhoneSession phone)
        {
            phone.LogIn();
            phone.Open("Créditos");
            phone.Run("tap Solicitar crédito");
            // Item 0 is the personal loan with 5,600,000 available; the screen returned carries
            // the question about refunding loans.
            return phone.Run("item xAvailableAmountsList 0");
        }

        /// <summary>
        /// Reads the customer's Loans list without taking Sync.
        /// </summary>
        private static Newtonsoft.Json.Linq.JObject Loan(PhoneSession phone, long id)
        {
            return CoreState.Find(CoreState.List(phone.Service.State.Customer(PhoneSteps.User), "Loans"), "LOAN_LoanOperation_Id", id);
        }

        [Fact]
        public void AvailableAmounts_ChoosingOneStartsADraftApplication()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Créditos");

            var amounts = phone.Run("tap Solicitar crédito");
            Assert.Contains("Crédito personal | Disponible: | 5,600,000.00 | Plazo Máximo: | 120.00 Quincenal", amounts);

            var request = phone.Run("item xAvailableAmountsList 0");
            Assert.Contains("(LoanaApplicationRequestPage)", request);
            Assert.Contains("SALDO DISPONIBLE: \"5,600,000.00\"", request);
            Assert.Contains("[ActionSheet] ¿Desea Unificar Créditos?", request);
            // Single fails unless choosing the amount created exactly one application, which stays
            // a Draft until approved.
            var application = CoreState.List(phone.Service.State.Customer(PhoneSteps.User), "LoanApplications").Single();
            Assert.Equal("Draft", (string)application["Status"]);
        }

        [Fact]
        public void Request_RefundsAChosenLoan_TermGivesTheQuota_RulesPass()
        {
            using var phone = PhoneSteps.Start();
            StartApplication(phone);
            phone.Run("answer Seleccionar créditos a unificar");

            // Finishing with no loan checked is refused.
            Assert.Contains("Debe seleccionar una operación marcando el Check", phone.Run("tap Finalizar Selección"));
            // Dismiss the refusal, then check loan CR-1001-102 so the selection can finish.
            phone.Run("answer Aceptar");
            phone.Run("check CR-1001-102");
            phone.Run("tap Finalizar Selección");
            var application = CoreState.List(phone.Service.State.Customer(PhoneSteps.User), "LoanApplications").Single();
            // Checking CR-1001-102 stores its operation id, 102, as the only refund.
            Assert.Equal(new[] { 102L }, application["RefundLoanIds"].Select(id => (long)id));

            phone.Run("type xSecondMoneyFormatEntry 1000000");
            phone.Run("type xTermPeriodicityEntry 48");
            // Bank transfer needs an account, picked from the list before analysis.
            phone.Run("pick xPaymentModePicker Transferencia bancaria");
            phone.Run("tap SELECCIONE CUENTA BANCARIA");
            Assert.Contains("CUENTA BANCARIA", phone.Run("item xBankingAccountsList 0"));
            // Analizar computes the quota for the typed amount plus the refunded balance and runs
            // the credit rules.
            var screen = phone.Run("tap Analizar");

            // 1 000 000 net + 180 000 refunded, at 14% over 48 fortnights.
            Assert.Contains("CUOTA: \"28256.57\"", screen);
            Assert.Contains("[ActionSheet] Requisitos de Crédito Cumplidos", screen);
        }

        [Fact]
        public void Request_QuotaGivesTheTerm_SendingKeepsThem()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Créditos");
            phone.Run("tap Solicitar crédito");
            // Item 1 picks the second available amount rather than the personal loan.
            phone.Run("item xAvailableAmountsList 1");
            phone.Run("type xSecondMoneyFormatEntry 1000000");
            // Checking sTermOrQuota makes the quota the input, so the term becomes derived and
            // disabled.
            phone.Run("check sTermOrQuota");
            phone.Run("type xSecondTermPeriodicityEntry 40000");
            // Cheque needs no bank account, so analysis can run at once.
            phone.Run("pick xPaymentModePicker Cheque");
            var screen = phone.Run("tap Analizar");

            // 1 000 000 at 9% over 27 fortnights: 39 013,01 (39 013,014...), which "Enviar Solicitud" evaluates again.
            Assert.Contains("PLAZO: \"27\" (disabled)", screen);
            Assert.Contains("CUOTA: \"39013.01\"", screen);
            phone.Run("answer Revisar datos para finalizar");
            var confirmation = phone.Run("tap Enviar Solicitud");
            // The confirmation keeps the term and quota shown after analysis.
            Assert.Contains("[Label] Plazo:\n[Label] 27\n[Label] Cuota:\n[Label] 39,013.01", confirmation);
        }

        [Fact]
        public void Confirm_ApprovesTheLoan_ItShowsUnderLoanOperations_TheRefundedOneIsLiquidated()
        {
            using var phone = PhoneSteps.Start();
            StartApplication(phone);
            phone.Run("answer Seleccionar créditos a unificar");
            phone.Run("check CR-1001-102");
            phone.Run("tap Finalizar Selección");
            phone.Run("type xSecondMoneyFormatEntry 1000000");
            phone.Run("type xTermPeriodicityEntry 48");
            phone.Run("pick xPaymentModePicker Cheque");
            phone.Run("tap Analizar");

            var confirmation = phone.Run("answer Revisar datos para finalizar");
            Assert.Contains("(LoanaApplicationConfirmationPage, modal)", confirmation);
            Assert.Contains("985,700.00", confirmation);
            phone.Run("tap Aprobar");
            // Approval needs a second confirmation before the result message appears.
            Assert.Contains("fue aprobado", phone.Run("answer Confirmar"));
            phone.Run("answer Aceptar");
            phone.Run("back");

            var loans = phone.Run("tap Mis créditos");
            // The new loan's principal, 1,180,000, is the 1,000,000 typed plus the 180,000 of the
            // refunded CR-1001-102.
            Assert.Contains("CR-1001-104 | Tipo: | Crédito personal | Principal: | 1,180,000.00", loans);
            Assert.DoesNotContain("CR-1001-102", loans);
            // The refunded loan stays in state with status LIQ; it is only hidden from the list.
            Assert.Equal("LIQ", (string)Loan(phone, 102)["Status"]);
        }

        [Fact]
        public void Request_AnAmountAboveTheAvailableOneIsRejectedByTheRules()
        {
            using var phone = PhoneSteps.Start();
            StartApplication(phone);
            // Declining the refund skips the selection; answer Ok dismisses the prompt that
            // follows.
            phone.Run("answer No deseo unificar");
            phone.Run("answer Ok");
            phone.Run("type xSecondMoneyFormatEntry 9000000");
            phone.Run("pick xPaymentModePicker Cheque");
            var screen = phone.Run("tap Analizar");

            // 9,000,000 exceeds the 5,600,000 available, so the availability rule fails with its
            // detail.
            Assert.Contains("Disponibilidad | Detalle: | El monto solicitado supera su disponibilidad de 5 600 000,00.", screen);
            Assert.Contains("[Alert] Incumplimiento de Reglas", screen);
            // A failed analysis leaves the application a Draft.
            Assert.Equal("Draft", (string)CoreState.List(phone.Service.State.Customer(PhoneSteps.User), "LoanApplications").Single()["Status"]);
        }
    }
}
