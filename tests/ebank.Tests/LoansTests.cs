/*
 * Checks the loan screens outside the application flow: the seed customer's loan operations and a
 * loan's movement history, the loan calculator, and the payable list leading to a payment page.
 * Each test starts from a fresh service and logs in through PhoneSteps.
 */
using Xunit;

namespace ebank.Tests
{
    public class LoansTests
    {
        [Fact]
        public void LoanOperations_ListThenTapShowsItsHistory()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Créditos");

            var list = phone.Run("tap Mis créditos");
            Assert.Contains("CR-1001-101", list);
            Assert.Contains("CR-1001-102", list);

            // Item 0 is CR-1001-101, whose history includes a payroll payment.
            var detail = phone.Run("item xLoansList 0");
            Assert.Contains("(LoanOperationDetailPage)", detail);
            Assert.Contains("MOVIMIENTOS", detail);
            Assert.Contains("Pago de cuota por planilla | 101003", detail);
        }

        [Fact]
        public void LoanCalculator_GivesTheQuotaPerPeriod_AndAsksForTheLoanType()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Créditos");
            phone.Run("tap Calculadora de crédito");

            // Calculating with no loan type picked is refused with an alert that must be dismissed
            // first.
            Assert.Contains("[Alert] Línea de Crédito Requerida", phone.Run("tap Calcular"));
            phone.Run("answer Ok");

            phone.Run("pick xLoanTypePicker Crédito personal");
            phone.Run("type xMoneyFormatEntry 1000000");
            phone.Run("type xTermEntry 48");
            var screen = phone.Run("tap Calcular");

            // 1 000 000 at 14% over 48 fortnights (24 months): 48 012,88 a month, 24 006,44 a fortnight.
            Assert.Contains("TASA DE INTERÉS: \"14.00\"", screen);
            Assert.Contains("CUOTA: \"24,006.44\"", screen);
        }

        [Fact]
        public void PayLoan_ChoosingALoanInThePayableListOpensItsPaymentPage()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Créditos");

            var payable = phone.Run("tap Pagar crédito");
            Assert.Contains("CR-1001-101", payable);

            // Item 0 of the payable list is CR-1001-101; its payment page shows the number and
            // 1,450,000.00.
            var screen = phone.Run("item xLoansList 0");
            Assert.Contains("(LoanPaymentPage)", screen);
            Assert.Contains("CR-1001-101", screen);
            Assert.Contains("1,450,000.00", screen);
        }
    }
}
