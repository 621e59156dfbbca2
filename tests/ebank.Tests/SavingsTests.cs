/*
 * Drives the savings screens of the app through a fresh PhoneSteps session per test. Each test
 * logs in and sends text commands (tap, item, type, pick, check, answer), and each command returns
 * the rendered screen text that the assertions search. Results are then read back from the
 * service's in-memory state under its Sync lock, so both what the screen promised and what the
 * service stored are checked. TransferConfirmation is shared by the two transfer tests and leaves
 * the session on the transfer form after its confirm tap.
 */
using CoreService;
using Xunit;

namespace ebank.Tests
{
    public class SavingsTests
    {
        /// <summary>
        /// Reads the stored capital of one of ana's savings accounts by its SAV_SavingsAccount_Id.
        /// It holds state.Sync so the read does not interleave with the service updating the same
        /// JSON. The cast assumes the field holds a number.
        /// </summary>
        private static decimal Capital(Phone.PhoneSession phone, int accountId)
        {
            var state = phone.Service.State;
            lock (state.Sync)
            {
                var account = CoreState.Find(CoreState.List(state.Customer("ana"), "SavingsAccounts"), "SAV_SavingsAccount_Id", accountId);
                return (decimal)account["SavingsAccount_CapitalBalance"];
            }
        }

        [Fact]
        public void AccountsListShowsBalancesAndTappingOneShowsItsHistory()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Ahorros");
            var screen = phone.Run("item xMenu 0");
            // Each account is rendered as pipe-separated label/value pairs in en-US number format.
            // AH-1001-05 must not appear in the list at all.
            Assert.Contains("AH-1001-02 | Tipo: | Ahorro navideño | Descripción: | Navideño 2026 | Cuota: | 20,000.00 | Monto mensual | Saldo: | 240,000.00 | Saldo Interés: | 8,200.00", screen);
            Assert.DoesNotContain("AH-1001-05", screen);

            screen = phone.Run("item xSavingsList 1");
            Assert.Contains("(SavingsAccountDetailPage)", screen);
            // Row 1 opens the detail page. Its movement shows 220,000 + 20,000 = 240,000, the same
            // balance the list showed. The date is built from DateTime.Today because the movement
            // is dated five days back from whenever the test runs.
            Assert.Contains("#0 " + System.DateTime.Today.AddDays(-5).ToString("dd/MM/yyyy") + " | Depósito por planilla | Saldo Anterior: | 220,000.00 | Monto: | 20,000.00 | Nuevo Saldo: | 240,000.00", screen);
        }

        [Fact]
        public void AnOptionThatRequiresTheTokenStartsTheEnrolmentOfACustomerWithoutOne()
        {
            using var phone = PhoneSteps.Start();
            var state = phone.Service.State;
            lock (state.Sync)
            {
                // Marks the VIEWSAV item under the SAV subcategory as token-required before
                // logging in, so the menu the app loads already carries the flag. Choosing the
                // item then starts activation instead of opening the list.
                state.Data.SelectToken("MenuSubCategories[?(@.PageName == 'SAV')].MenuItems[?(@.PageName == 'VIEWSAV')]")["ERP_MenuItem_TokenRequired"] = 1;
            }
            phone.LogIn();
            phone.Open("Ahorros");
            Assert.Contains("se abrirá la App de Token para su activación", phone.Run("item xMenu 0"));
            Assert.Contains("(TokenActivationPage)", phone.Run("answer"));
        }

        [Fact]
        public void NewPlanShowsInTheListAndMissingFieldsShowTheScreensMessages()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Ahorros");
            phone.Run("item xMenu 1");
            phone.Run("pick xAccountTypePicker Ahorro escolar");
            // Confirming with no description and no fee shows the screen's field messages,
            // including the 1,000.00–50,000.00 range, and no alert, so nothing was sent.
            var screen = phone.Run("tap xConfirmButton");
            Assert.Contains("Descripción Requerida", screen);
            Assert.Contains("El valor debe estar entre 1,000.00 y 50,000.00", screen);
            Assert.DoesNotContain("[Alert]", screen);

            phone.Run("type xDescriptionEntry Escolar Luis");
            phone.Run("type xPeriodicityEntry 5000");
            // With both fields valid, the plan conditions are shown before anything is sent.
            // Confirmar creates AH-1001-07, and the next answers dismiss the receipt dialogs.
            Assert.Contains("[Alert] Condiciones del plan", phone.Run("tap xConfirmButton"));
            Assert.Contains("Se abrió el plan de ahorro AH-1001-07.", phone.Run("answer Confirmar"));
            Assert.Contains("Num. Cuenta [AH-1001-07]", phone.Run("answer Aceptar"));
            phone.Run("answer Ok");
            phone.Run("item xMenu 0");
            // The list is read after checking xSwitchButton. The cuota asserted is 10,000.00 for
            // the 5,000 typed, the same doubling the change test shows for 7,500 → 15,000.
            screen = phone.Run("check xSwitchButton");
            Assert.Contains("AH-1001-07 | Tipo: | Ahorro escolar | Descripción: | Escolar Luis | Cuota: | 10,000.00", screen);
        }

        [Fact]
        public void ChangePlanAmountShowsInTheList()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Ahorros");
            phone.Run("item xMenu 2");
            phone.Run("tap xSavingSelectionButton");
            // Picker row 1 selects AH-1001-03, whose current fee of 10,000.00 the form shows
            // before the new values are typed.
            Assert.Contains("CUOTA ACTUAL: \"10,000.00\"", phone.Run("item 1"));
            phone.Run("type xDescriptionEntry Escolar Sofía 2027");
            phone.Run("type xPeriodicityEntry 7500");
            phone.Run("tap xConfirmButton");
            // The service's message formats amounts with a space and a comma (15 000,00), unlike
            // the list's 15,000.00. Each assertion therefore uses the format of the text it reads.
            Assert.Contains("El plan AH-1001-03 quedó en 15 000,00 mensuales.", phone.Run("answer Confirmar"));
            phone.Run("answer Aceptar");
            Assert.Contains("AH-1001-03 | Tipo: | Ahorro escolar | Descripción: | Escolar Sofía 2027 | Cuota: | 15,000.00", phone.Run("item xMenu 0"));
        }

        /// <summary>
        /// Fills the transfer form from picker row 0 (AH-1001-01) to row 1 (AH-1001-03) with the
        /// given amount and taps confirm. It returns either the confirmation screen or the form
        /// with its range message.
        /// </summary>
        private static string TransferConfirmation(Phone.PhoneSession phone, string amount)
        {
            phone.LogIn();
            phone.Open("Ahorros");
            phone.Run("item xMenu 3");
            // a selection left unmade does not take the next one's account
            phone.Run("tap xSecondSavingSelectionButton");
            phone.Run("tap Cancelar Selección");
            phone.Run("tap xSavingSelectionButton");
            phone.Run("item 0");
            phone.Run("tap xSecondSavingSelectionButton");
            phone.Run("item 1");
            phone.Run("type xDescriptionEntry Para la escuela");
            phone.Run("type xAmountTransactionEntry " + amount);
            return phone.Run("tap xConfirmButton");
        }

        [Fact]
        public void TransferMovesTheAmountBetweenTheTwoAccounts()
        {
            using var phone = PhoneSteps.Start();
            var screen = TransferConfirmation(phone, "100000");
            // A source capital of 850,000 shows 800,000 available. After the transfer, the source
            // is 850,000 − 100,000 = 750,000 and the destination is 60,000 + 100,000 = 160,000.
            Assert.Contains("SALDO DISPONIBLE: \"800,000.00\"", screen);
            Assert.Contains("NUEVO SALDO CUENTA ORIGEN: \"750,000.00\"", screen);
            Assert.Contains("NUEVO SALDO CUENTA DESTINO: \"160,000.00\"", screen);

            phone.Run("tap xConfirmButton");
            Assert.Contains("Transferencia realizada: 100 000,00 de AH-1001-01 a AH-1001-03.", phone.Run("answer Confirmar"));
            // The stored capitals are checked as well, which shows the service applied the
            // transfer and did not only preview it.
            Assert.Equal(750000m, Capital(phone, 1));
            Assert.Equal(160000m, Capital(phone, 3));
        }

        [Fact]
        public void TransferAboveTheAvailableBalanceIsStoppedByTheScreenOrRefusedByTheService()
        {
            using var phone = PhoneSteps.Start();
            var screen = TransferConfirmation(phone, "820000");
            // 820,000 is above the 800,000 available, so the screen's range check keeps the
            // confirmation page from opening.
            Assert.Contains("El valor debe estar entre 1.00 y 800,000.00", screen);
            Assert.DoesNotContain("(TransferSavingsAccountConfirmationPage", screen);

            // the balance drops after the confirmation screen showed: the service refuses
            Assert.DoesNotContain("El valor debe estar entre", phone.Run("type xAmountTransactionEntry 500000"));
            Assert.Contains("(TransferSavingsAccountConfirmationPage", phone.Run("tap xConfirmButton"));
            var state = phone.Service.State;
            lock (state.Sync)
            {
                // Lowering the stored capital to 400,000 after the preview leaves the 500,000
                // transfer above what the service holds. The service's own refusal is what gets
                // tested.
                CoreState.Find(CoreState.List(state.Customer("ana"), "SavingsAccounts"), "SAV_SavingsAccount_Id", 1)["SavingsAccount_CapitalBalance"] = 400000m;
            }
            phone.Run("tap xConfirmButton");
            Assert.Contains("Fondos insuficientes en la cuenta AH-1001-01.", phone.Run("answer Confirmar"));
            // The destination keeps its 60,000, so a refused transfer moves nothing.
            Assert.Equal(60000m, Capital(phone, 3));
        }

        [Fact]
        public void WithdrawalToABankAccountShowsAvailableAndTaxesAndLowersTheBalance()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Ahorros");
            phone.Run("item xMenu 4");
            phone.Run("tap xSavingSelectionButton");
            phone.Run("item 1");
            phone.Run("pick xPaymentModePicker Transferencia bancaria");
            Assert.Contains("Cuenta Bancaria Requerida", phone.Run("tap xConfirmButton"));
            phone.Run("tap xBankingAccountSelectionButton");
            phone.Run("item 0");
            Assert.Contains("Descripción Requerida", phone.Run("tap xConfirmButton"));
            Assert.DoesNotContain("Descripción Requerida", phone.Run("type xObservationsEntry Compra de regalos"));
            phone.Run("type xMoneyFormatEntry 50000");
            // the screen asks the service for the available amount when the account is chosen on a filled form
            phone.Run("tap xSavingSelectionButton");
            // The available amount is shown as the raw service value (240000.0), without the
            // list's grouping.
            Assert.Contains("SALDO DISPONIBLE: \"240000.0\"", phone.Run("item 1"));
            phone.Run("tap xBankingAccountSelectionButton");
            phone.Run("item 0");

            var screen = phone.Run("tap xConfirmButton");
            // 240,000 − 50,000 withdrawn − 1,000 commission = 189,000 new capital. The bank
            // account receives 50,000 − 1,000 = 49,000 net, with no taxes.
            Assert.Contains("NUEVO SALDO CAPITAL: \"189000.00\"", screen);
            Assert.Contains("COMISIÓN: \"1000.00\"", screen);
            Assert.Contains("IMPUESTOS: \"0.0\"", screen);
            Assert.Contains("MONTO NETO A RECIBIR: \"49000.00\"", screen);
            Assert.Contains("CUENTA BANCARIA Banco Nacional CR21015100010012345678", screen);

            phone.Run("tap xConfirmButton");
            Assert.Contains("Retiro registrado: 50 000,00 por Transferencia bancaria. Nuevo saldo 189 000,00.", phone.Run("answer Confirmar"));
            Assert.Equal(189000m, Capital(phone, 2));
        }
    }
}
