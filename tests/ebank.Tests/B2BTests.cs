/*
 * These tests cover the B2B commerce screens for customer ana. The first menu entry lists pending
 * transactions, the second the history and the third the suppliers. The approve test checks that
 * the pending list empties and that the history line reads Aprobada. The reject test goes through
 * the review step and checks both the label and the stored status REJ.
 */
using System.Linq;
using CoreService;
using Xunit;

namespace ebank.Tests
{
    public class B2BTests
    {
        [Fact]
        public void AnAuthorizedPurchaseLeavesThePendingListAndShowsAuthorizedInTheHistory()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Comercios B2B");
            Assert.Contains("B2B-00301 | Tipo: | Compra a crédito", phone.Run("item xMenu 0"));
            Assert.Contains("Desea autorizar la transacción?", phone.Run("item xListB2B 0"));

            Assert.Contains("La transacción B2B-00301 fue autorizada.", phone.Run("answer Aprobar"));
            // Once a transaction is answered it leaves the pending list, which held only
            // B2B-00301.
            Assert.Contains("[ListView xListB2B] 0 items", phone.Run("answer Aceptar"));
            phone.Run("back");
            var screen = phone.Run("item xMenu 1");

            // Single fails if the number appears on no line or on more than one, so the history
            // must list the transaction exactly once.
            var line = screen.Split('\n').Single(l => l.Contains("B2B-00301"));
            Assert.EndsWith("Estado: | Aprobada", line.TrimEnd());
        }

        [Fact]
        public void ARejectedPurchaseShowsRejectedInTheHistory()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Comercios B2B");
            phone.Run("item xMenu 0");
            phone.Run("item xListB2B 0");
            phone.Run("answer Revisar");

            Assert.Contains("La transacción B2B-00301 fue rechazada.", phone.Run("tap Rechazar"));
            phone.Run("answer Aceptar");
            phone.Run("back");
            phone.Run("item xMenu 1");
            var screen = phone.Run("item xListB2B 0");

            Assert.Contains("[Label] Rechazada por el asociado", screen);
            // Record 301 is the transaction shown as B2B-00301.
            var transaction = CoreState.Find(CoreState.List(phone.Service.State.Customer("ana"), "B2BTransactions"), "B2BC_CustomerTransaction_Id", 301);
            Assert.Equal("REJ", (string)transaction["CustomerTransaction_TransactionStatus"]);
        }

        [Fact]
        public void ASuppliersContactIsHandedToTheHost()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Comercios B2B");
            Assert.Contains("[CollectionView xSuppliers] 2 items", phone.Run("item xMenu 2"));

            // The contact buttons hand the work to the host, which shows up as [OpenUri] and
            // [Email] lines in the screen text.
            Assert.Contains("[OpenUri] https://elroble.example/catalogo", phone.Run("tap Catálogo"));
            Assert.Contains("[Email] to=ventas@elroble.example", phone.Run("tap Correo"));
            phone.Run("type xSearch farm");
            // The filter applies on enter and narrows the 2 suppliers to 1, whose WhatsApp link is
            // then checked.
            Assert.Contains("[CollectionView xSuppliers] 1 item", phone.Run("enter xSearch"));
            Assert.Contains("[OpenUri] whatsapp://send/?phone=50687003344", phone.Run("tap WhatsApp"));
        }
    }
}
