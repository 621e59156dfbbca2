/*
 * Drives the gift card screens through a phone session on a fresh core service and checks the
 * result both on screen and in the service state. Card and Capital read that state under its Sync
 * lock. Because every test starts from the same seed data, savings balances are comparable across
 * tests: redeeming into savings gives 875,000 while disbursing elsewhere leaves 850,000, so the
 * redeemed 25,000 card is exactly what the first adds.
 */
using System.Linq;
using CoreService;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ebank.Tests
{
    public class GiftCardsTests
    {
        private static JObject Card(Phone.PhoneSession phone, int id)
        {
            var state = phone.Service.State;
            lock (state.Sync)
            {
                // DeepClone hands back a copy, so the caller can inspect the card after the lock
                // is released.
                return (JObject)CoreState.Find(state.List("GiftCards"), "GIFTC_GiftCard_Id", id).DeepClone();
            }
        }

        private static decimal Capital(Phone.PhoneSession phone, int accountId)
        {
            var state = phone.Service.State;
            lock (state.Sync)
            {
                // Reads the capital balance of the seed customer's savings account with the given
                // id.
                return (decimal)CoreState.Find(CoreState.List(state.Customer("ana"), "SavingsAccounts"), "SAV_SavingsAccount_Id", accountId)["SavingsAccount_CapitalBalance"];
            }
        }

        [Fact]
        public void ListShowsTheCustomersAvailableCards()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            var screen = phone.Open("Tarjetas de regalo");
            Assert.Contains("(GiftCardsPage)", screen);
            Assert.Contains("Cumpleaños | #700,101 | Valida por 25,000.00", screen);
            Assert.Contains("Aniversario | #700,102 | Valida por 15,000.00", screen);
            // Card 700,103 is not listed for this customer, yet the scanner test below still
            // reaches it by code as a bearer card.
            Assert.DoesNotContain("700,103", screen);
            Assert.DoesNotContain("700,104", screen);
        }

        [Fact]
        public void ScannerShowsTheCardAndAnUnknownCodeShowsTheServicesMessage()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Ahorros");
            Assert.Contains("(ReadGiftCardScannerXFPage)", phone.Run("item xMenu 5"));
            // 999999 matches no card, so the alert carries the service's message; answering
            // Aceptar dismisses it before the next scan.
            Assert.Contains("[Alert] Error / La tarjeta de regalo no existe.", phone.Run("scan 999999"));

            phone.Run("answer Aceptar");
            var screen = phone.Run("scan GC-700103-1M8D");
            Assert.Contains("(RedeemGiftCardPage)", screen);
            Assert.Contains("Número de Tarjeta: \"700103\"", screen);
            Assert.Contains("Monto de Tarjeta: \"10,000.00\"", screen);
            Assert.Contains("[Alert] Tarjeta de regalo al portador.", screen);
        }

        [Fact]
        public void RedeemIntoSavingsMarksTheCardRedeemedAndCreditsTheAccount()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Tarjetas de regalo");
            // Item 0 is the 700,101 card worth 25,000, which the test expects to be stored as card
            // id 1.
            phone.Run("item 0");
            phone.Run("answer Ok");
            Assert.Contains("Tarjeta redimida con éxito. Puede consultarlo en la sección de Ahorros", phone.Run("tap Procesar Tarjeta"));
            var screen = phone.Run("answer Ok");
            Assert.Contains("(GiftCardsPage)", screen);
            // Once redeemed, the card drops out of the available list.
            Assert.DoesNotContain("700,101", screen);
            Assert.Equal("RED", (string)Card(phone, 1)["GiftCard_Status"]);
            Assert.Equal(875000m, Capital(phone, 1));
        }

        [Fact]
        public void DisbursingToABankAccountMarksTheCardRedeemedAndLeavesSavingsAlone()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Tarjetas de regalo");
            phone.Run("item 0");
            phone.Run("answer Ok");
            // With this switch on the card is paid out through a withdrawal: below, savings stay
            // at 850,000 and a withdrawal record appears.
            phone.Run("check WithdrawalProcessingSwitch");
            phone.Run("pick Transferencia Transferencia bancaria");
            phone.Run("tap SELECCIONE CUENTA BANCARIA");
            phone.Run("item 0");
            // the payment mode changed and back: the account chosen before must be chosen again
            phone.Run("pick Transferencia Cheque");
            phone.Run("pick Cheque Transferencia bancaria");
            Assert.Contains("Cuenta Bancaria Requerida", phone.Run("tap Procesar Tarjeta"));
            phone.Run("tap SELECCIONE CUENTA BANCARIA");
            phone.Run("item 0");
            Assert.Contains("[Alert] Tarjeta redimida con éxito /", phone.Run("tap Procesar Tarjeta"));
            Assert.Equal("RED", (string)Card(phone, 1)["GiftCard_Status"]);
            Assert.Equal(850000m, Capital(phone, 1));
            var state = phone.Service.State;
            lock (state.Sync)
            {
                // The withdrawal must name card 1 and a banking account id above zero; a missing
                // id casts to null and fails the comparison.
                Assert.Contains(CoreState.List(state.Customer("ana"), "Withdrawals"), w => (int?)w["GIFTC_GiftCard_Id"] == 1 && (long?)w["PERS_BankingAccount_ID"] > 0);
            }
        }
    }
}
