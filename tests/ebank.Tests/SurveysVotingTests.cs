/*
 * Answers the pending survey and casts a ballot through the app, then reads what the service
 * stored for ana. Each flow first runs into a screen-side check (a required answer left empty, or
 * too few candidates for a position) before valid input is sent. The stored answers or candidate
 * ids are compared at the end.
 */
using System.Linq;
using CoreService;
using Newtonsoft.Json.Linq;
using Phone;
using Xunit;

namespace ebank.Tests
{
    public class SurveysVotingTests
    {
        [Fact]
        public void AnswerASurveyEachKindOfQuestionItLeavesThePendingList()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Encuestas");
            Assert.Contains("(SurveyApplicationPage)", phone.Run("item 0"));

            // the required choice left empty: the screen's own check
            Assert.Contains("[Alert] Respuesta es obligatoria", phone.Run("tap xNextButton"));
            phone.Run("answer OK");
            phone.Run("check Buena");
            phone.Run("tap xNextButton");
            phone.Run("check Ahorros");
            phone.Run("check Créditos");
            phone.Run("tap xNextButton");
            phone.Run("type Escriba Más pagos en línea");
            phone.Run("tap xNextButton");
            phone.Run("pick Teléfono en la tarde");
            phone.Run("tap xNextButton");
            phone.Run("check Sí");
            phone.Run("type Escriba Heredia");
            // The first Finalizar is cancelled, so nothing is sent until the second one is
            // confirmed.
            phone.Run("tap Finalizar Encuesta");
            phone.Run("answer Cancelar");
            phone.Run("tap Finalizar Encuesta");
            Assert.Contains("Encuesta finalizada exitosamente", phone.Run("answer Confirmar"));
            Assert.Contains("No existen encuestas pendientes", phone.Run("answer OK"));

            var answers = (JArray)CoreState.List(phone.Service.State.Customer("ana"), "AnsweredSurveys")[0]["RunAnswers"];
            // Text casts the answer id as int?, so stored answers without one are skipped instead
            // of throwing. Free-text answers are checked by their text instead.
            string Text(int answerId) => (string)answers.First(a => (int?)a["SRVY_SurveyQuestionAnswer_Id"] == answerId)["SurveyRunAnswers_Text"];
            Assert.Equal("Buena", Text(12));
            Assert.Equal("Créditos", Text(22));
            Assert.Equal("En la tarde", Text(41));
            Assert.Equal("Sí", Text(61));
            Assert.Contains(answers, a => (string)a["SurveyRunAnswers_Text"] == "Más pagos en línea");
            // Heredia is asserted exactly once, so the detail typed under Sí is stored as a single
            // answer.
            Assert.Single(answers, a => (string)a["SurveyRunAnswers_Text"] == "Heredia");
        }
        [Fact]
        public void VoteChooseCandidatesPerPositionReviewWithAProfileAndSubmit()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Votaciones");
            Assert.Contains("Papeleta Actual: Consejo de Administración", phone.Run("item 0"));

            // one candidate where the position asks for two: the screen's own check
            phone.Run("item candidates 0");
            Assert.Contains("incompleta. Debe seleccionar 2 candidato(s)", phone.Run("tap xNextButton"));
            phone.Run("answer OK");
            phone.Run("check Jorge Alfaro");
            Assert.Contains("Papeleta Actual: Comité de Vigilancia", phone.Run("tap xNextButton"));
            phone.Run("check Lucía Chaves");

            // Validar Votación opens a review listing each position with its choice. Ver perfil
            // shows a candidate's profile, and back returns to the review.
            var screen = phone.Run("tap Validar Votación");
            Assert.Contains("(VotingValidationPage)", screen);
            Assert.Contains("#1 Comité de Vigilancia | Lucía Chaves", screen);
            Assert.Contains("Contadora, 12 años de asociada.", phone.Run("tap Ver perfil"));
            phone.Run("back");
            phone.Run("tap xFinishButton");
            Assert.Contains("Votación finalizada exitosamente", phone.Run("answer Confirmar"));
            phone.Run("answer OK");

            Assert.Contains("No existen votaciones activas", phone.Open("Votaciones"));
            var vote = CoreState.List(phone.Service.State.Customer("ana"), "Votes")[0];
            // The stored vote holds candidate ids 11, 12 and 21. They are sorted before comparing
            // because the stored order is not asserted.
            Assert.Equal(new[] { 11, 12, 21 }, vote["Candidates"].Select(c => (int)c).OrderBy(i => i));
        }
    }
}
