/*
 * Runs end-to-end service payment scenarios through a scripted phone session, checking both the
 * screens shown and the service's backing state. Each test starts a fresh session, logs in, then
 * sends text commands to Run and asserts on the rendered text each command returns. Search and
 * FromSavings bundle the navigation shared by the tests. After a payment, Balance and Paid read
 * the state directly, so each scenario ties what the screen shows to a real change in an account
 * balance and a voucher's paid flag.
 */
using CoreService;
using Newtonsoft.Json.Linq;
using Phone;
using Xunit;

namespace ebank.Tests
{
    public class ServicePaymentsTests
    {
        /// <summary>
        /// Looks up the savings account with this id among customer "ana"'s accounts and returns
        /// its capital balance as a decimal.
        /// </summary>
        private static decimal Balance(PhoneSession phone, long accountId)
        {
            var accounts = CoreState.List(phone.Service.State.Customer("ana"), "SavingsAccounts");
            return (decimal)CoreState.Find(accounts, "SAV_SavingsAccount_Id", accountId)["SavingsAccount_CapitalBalance"];
        }

        /// <summary>
        /// Reads the paid flag of the pending voucher with this id from the shared state.
        /// </summary>
        private static bool Paid(PhoneSession phone, long voucherId)
        {
            return (bool)CoreState.Find(phone.Service.State.List("PendingVouchers"), "ESRV_BNCR_PendingVoucherResponseItem_Id", voucherId)["Paid"];
        }

        // Pago de servicios > Pagar un servicio; Electricidad (CNFL), its lookup key, the value typed, the search.
        private static string Search(PhoneSession phone, string value)
        {
            phone.Open("Pago de servicios");
            phone.Run("tap Pagar un servicio");
            phone.Run("tap xServicePaymentButton");
            phone.Run("item 0");
            phone.Run("pick xServicePaymentNamePicker 0");
            phone.Run("type txtLookupValue " + value);
            // Returns the screen after the search, so callers can assert either the amount due or
            // an alert.
            return phone.Run("tap Consultar recibos");
        }

        // The payment mode Ahorros and the account at the given place in the picker.
        private static string FromSavings(PhoneSession phone, int account)
        {
            phone.Run("tap Ahorros");
            phone.Run("tap SELECCIONE CUENTA DE AHORRO");
            // The item index is the account's position in the picker, which need not match its id;
            // in the last test, index 2 is the account with id 6.
            return phone.Run("item " + account);
        }

        [Fact]
        public void PayAServiceFromSavingsShowsTheReceiptTheBalanceDropsAndTheVoucherIsGone()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            // The screen formats amounts with a comma thousands separator, while the receipt below
            // uses a space and a decimal comma.
            Assert.Contains("Monto a Pagar: | 18,450.75", Search(phone, "100200300"));
            Assert.Contains("[Button] AH-1001-01", FromSavings(phone, 0));

            phone.Run("tap Pagar");
            Assert.Contains("[Alert] Pago Procesado con éxito", phone.Run("answer Confirmar"));
            var screen = phone.Run("answer Ok");
            Assert.Contains("(PopupInvoicePage)", screen);
            Assert.Contains("Servicio: Electricidad CNFL 100200300 Monto: 18 450,75 Pagado con: Cuenta de ahorro AH-1001-01", screen);
            // 850000 − 18450.75 leaves 831549.25 in account 1.
            Assert.Equal(850000m - 18450.75m, Balance(phone, 1));
            Assert.True(Paid(phone, 9001));

            Assert.Contains("(ServicePaymentHomePage)", phone.Run("tap Cerrar"));
            // A second search for the same number finds nothing, which shows the voucher was
            // consumed.
            Assert.Contains("El servicio 100200300 no tiene recibos pendientes.", Search(phone, "100200300"));
        }

        [Fact]
        public void AnEmptyValueIsAskedForAndAnUnknownValueShowsTheServicesMessage()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            // An empty value is rejected with an alert before any search happens.
            Assert.Contains("[Alert] Número de Servicio Requerido", Search(phone, ""));

            phone.Run("answer Ok");
            phone.Run("type txtLookupValue 999");
            var screen = phone.Run("tap Consultar recibos");
            Assert.Contains("El servicio 999 no existe en CNFL.", screen);
            // An unknown number gives the service's message and an empty list, so the later
            // payment attempt has nothing to pay.
            Assert.Contains("[ListView xServicePaymentResponseList] 0 items", screen);

            phone.Run("answer Aceptar");
            phone.Run("tap Pagar");
            Assert.Contains("[Alert] No ha recibos pendientes...", phone.Run("answer Confirmar"));
        }

        [Fact]
        public void PayAFavouriteItsVouchersShowAndArePaid()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Pago de servicios");
            phone.Run("tap Pagar un favorito");
            Assert.Contains("#1 Compañía: | AyA | Servicio: | Agua potable | Alias: | Agua de la casa", phone.Run("tap xServicePaymentButton"));
            // Choosing the second favourite fills in its service number and fetches its amount
            // without a separate search.
            var screen = phone.Run("item 1");
            Assert.Contains("[Entry txtLookupValue] Número de servicio: \"55001\"", screen);
            Assert.Contains("Monto a Pagar: | 12,375.40", screen);
            FromSavings(phone, 1);

            phone.Run("tap Pagar");
            phone.Run("answer Confirmar");
            Assert.Contains("Servicio: Agua potable AyA 55001 Monto: 12 375,40 Pagado con: Cuenta de ahorro AH-1001-02", phone.Run("answer Ok"));
            // 240000 − 12375.40 leaves 227624.60 in account 2.
            Assert.Equal(240000m - 12375.40m, Balance(phone, 2));
            Assert.True(Paid(phone, 9003));
        }

        [Fact]
        public void PaySeveralFavouritesAtOnceFromOneAccount()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Pago de servicios");
            phone.Run("tap Pagar varios favoritos");
            phone.Run("item 0");
            phone.Run("item 1");
            // The two favourites picked on the first screen become the two items offered on the
            // next one.
            Assert.Contains("[CollectionView] 2 items", phone.Run("tap Siguiente"));
            phone.Run("item 0");
            phone.Run("item 1");
            var screen = phone.Run("tap Siguiente");
            Assert.Contains("(ServiceMultiplePaymentFavoritePaymentPage)", screen);
            // The total is 18450.75 + 12375.40 = 30826.15.
            Assert.Contains("[Entry xPayAmountEntry] \"30826.15\"", screen);
            FromSavings(phone, 0);

            phone.Run("tap Pagar");
            Assert.Contains("[Alert] Pago Procesado con éxito", phone.Run("answer Confirmar"));
            Assert.Contains("[Alert] Pago Procesado con éxito", phone.Run("answer Ok"));
            phone.Run("answer Ok");
            // Both vouchers are charged to account 1: 850000 − 18450.75 − 12375.40 = 819173.85.
            Assert.Equal(850000m - 18450.75m - 12375.40m, Balance(phone, 1));
            Assert.True(Paid(phone, 9001));
            Assert.True(Paid(phone, 9003));
        }

        [Fact]
        public void NoPaymentModeOrTooSmallABalanceIsRefusedAndNothingIsPaid()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            Search(phone, "100200300");
            phone.Run("tap Pagar");
            // Paying before a payment mode is chosen is refused.
            Assert.Contains("[Alert] Debe seleccionar una forma de pago disponible...", phone.Run("answer Confirmar"));

            phone.Run("answer Ok");
            // This account holds 1,500.00, less than the 18,450.75 due.
            Assert.Contains("[Entry txtOldAmount] \"1,500.00\"", FromSavings(phone, 2));
            phone.Run("tap Pagar");
            Assert.Contains("[Alert] Fondos en cuenta de ahorros insuficientes...", phone.Run("answer Confirmar"));
            // After the refusal, the balance is unchanged and the voucher stays unpaid.
            Assert.Equal(1500m, Balance(phone, 6));
            Assert.False(Paid(phone, 9001));
        }
    }
}
