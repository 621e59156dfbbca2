/*
 * These tests open deduction and dividend processes from their lists and check the figures on the
 * detail pages. The last test sets Xamarin.Essentials.AppInfo.PackageName so that a different
 * dividends page opens, and restores the name afterwards.
 */
using Xunit;

namespace ebank.Tests
{
    public class DeductionsDividendsTests
    {
        [Fact]
        public void OpeningADeductionProcessShowsItsDetailLinesAndTotals()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Deducciones");
            var list = phone.Run("item xMenu 0");
            Assert.Contains("Planilla quincenal anterior", list);

            var screen = phone.Run("item xDeductionsList 1");

            Assert.Contains("(DeductionsDetailPage)", screen);
            Assert.Contains("[ListView xDetailList] 7 items", screen);
            Assert.Contains("CR-1001-101 | Monto Solicitado: | 23,268.00 | Monto Deducido: | 23,268.00", screen);
            // The total and the collected amount are both 72,189.00, and the line shown has equal
            // requested and deducted amounts.
            Assert.Contains("[Label xTotalAmount] 72,189.00", screen);
            Assert.Contains("[Label xCollectedAmount] 72,189.00", screen);
        }

        [Fact]
        public void OpeningADividendsProcessShowsItsMonthlyDistributionAndGeneralInfo()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Excedentes");
            phone.Run("item xMenu 0");

            var screen = phone.Run("item xDividendsList 0");

            Assert.Contains("(DividendsDetailPage)", screen);
            Assert.Contains("EXC-2025", screen);
            // One item per month: 12 items, the first of them month 01 of 2025.
            Assert.Contains("[List] 12 items", screen);
            Assert.Contains("#0 01 | 2025 | 14,275.00", screen);
            Assert.Contains("[Label] 132,685.00", screen);
            Assert.Contains("[Label xInvoice] El 20 % de sus excedentes se capitaliza", screen);

            // A process without the calculation detail still shows its general info.
            phone.Run("back");
            // Two back steps are needed before the list's second process can be opened.
            phone.Run("back");
            screen = phone.Run("item xDividendsList 1");
            Assert.Contains("EXC-2024", screen);
            Assert.Contains("[Label] 55,125.36", screen);
        }

        // The app picks the ZALLABEX detail when its package name says so: its view model must be registered.
        [Fact]
        public void UnderTheZallabexPackageTheDividendsDetailOpensItsOwnPage()
        {
            var packageName = Xamarin.Essentials.AppInfo.PackageName;
            // PackageName is static, so it is saved first and restored in finally. That way a
            // failing assert cannot leave later tests running under the ZALLABEX name.
            Xamarin.Essentials.AppInfo.PackageName = "com.zallabex.ebank";
            try
            {
                using var phone = PhoneSteps.Start();
                phone.LogIn();
                phone.Open("Excedentes");
                phone.Run("item xMenu 0");

                var screen = phone.Run("item xDividendsList 0");

                Assert.Contains("(DividendsDetailPageZALLABEX)", screen);
                Assert.Contains("EXC-2025", screen);
                Assert.Contains("[List] 12 items", screen);
            }
            finally
            {
                Xamarin.Essentials.AppInfo.PackageName = packageName;
            }
        }
    }
}
