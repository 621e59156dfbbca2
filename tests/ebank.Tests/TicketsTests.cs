/*
 * Lists, opens, creates and comments on customer-service tickets through the app, asserting on the
 * rendered lists. Where the screen blocks a request, the test also checks that the service's
 * ticket list did not grow.
 */
using System.Linq;
using CoreService;
using Xunit;

namespace ebank.Tests
{
    public class TicketsTests
    {
        [Fact]
        public void OpeningATicketShowsItsComments()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Servicio al cliente");
            var list = phone.Run("item xMenu 0");
            // ana has two tickets listed, and row 1 opens with three comments.
            Assert.Contains("[ListView xTicketsList] 2 items", list);

            var screen = phone.Run("item xTicketsList 1");

            Assert.Contains("(TicketsCommentsPage)", screen);
            Assert.Contains("[ListView MessagesListView] 3 items", screen);
            Assert.Contains("mjimenez | Estamos revisando su caso con planillas.", screen);
        }

        [Fact]
        public void ANewTicketShowsInTheListAndAMissingDescriptionIsToldFirst()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Servicio al cliente");
            phone.Run("item xMenu 1");
            phone.Run("pick xTicketPicker Reclamo");
            phone.Run("type xDetailEntry Me cobraron dos veces la comisión");

            var refused = phone.Run("tap Crear Ticket");
            // Without a description the screen shows the field message and no alert, so no
            // confirmation is asked for yet.
            Assert.Contains("[Label] Descripción Requerida", refused);
            Assert.DoesNotContain("[Alert]", refused);

            phone.Run("type xDescriptionEntry Comisión duplicada");
            phone.Run("check swtTermAndConditions");
            Assert.Contains("Desea Crear un nuevo Ticket?", phone.Run("tap Crear Ticket"));
            // Confirming creates TK-001202, which is then listed first (#0) with state Pendiente.
            Assert.Contains("Se registró la solicitud TK-001202.", phone.Run("answer Confirmar"));
            phone.Run("answer Aceptar");
            var screen = phone.Run("item xMenu 0");

            Assert.Contains("#0 No. Tiquete: | TK-001202 | Tipo: | Reclamo | Descripción: | Comisión duplicada", screen);
            Assert.Contains("Estado: | Pendiente", screen);
        }

        [Fact]
        public void AReclamoIsNotSentWithoutAcceptingItsTerms()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Servicio al cliente");
            phone.Run("item xMenu 1");
            phone.Run("pick xTicketPicker Reclamo");
            phone.Run("type xDescriptionEntry Comisión duplicada");
            phone.Run("type xDetailEntry Me cobraron dos veces la comisión");

            var screen = phone.Run("tap Crear Ticket");

            Assert.Contains("Debe marcar la casilla de términos y condiciones", screen);
            // ana's stored tickets stay at 3 when the Reclamo is refused for unchecked terms.
            Assert.Equal(3, CoreState.List(phone.Service.State.Customer("ana"), "Tickets").Count);
        }

        [Fact]
        public void ACommentShowsUnderTheTicketAndAnEmptyOneIsRefused()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Servicio al cliente");
            phone.Run("item xMenu 0");
            phone.Run("item xTicketsList 1");

            // Tapping the send icon with an empty comment shows a prompt and sends nothing.
            Assert.Contains("Escriba un comentario.", phone.Run("tap (icon f1d8)"));
            phone.Run("answer Aceptar");
            phone.Run("type Comentario ¿Cuándo aplican la devolución?");
            phone.Run("tap (icon f1d8)");
            phone.Run("back");
            var screen = phone.Run("item xTicketsList 1");

            Assert.Contains("[ListView MessagesListView] 4 items", screen);
            // After leaving and reopening the ticket, the new comment is the fourth (#3), under
            // ana's name.
            Assert.Contains("#3 ana | ¿Cuándo aplican la devolución?", screen);
        }
    }
}
