/*
 * These tests walk four content screens, each from a fresh session that logs in, so no test
 * depends on another's navigation. They check list counts, the entries opened and the popups and
 * links that opening them produces.
 */
using Xunit;

namespace ebank.Tests
{
    // Files, commercial agreements, sale invoices, external links.
    public class ContentTests
    {
        [Fact]
        public void FilesOpenAFolderSearchAndOpenADocument()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Documentos");

            var folder = phone.Run("item xFilesList 0");
            Assert.Contains("[Label] Reglamentos", folder);
            Assert.Contains("#1 Reglamento de ahorro | Versión 2025", folder);
            phone.Run("back");

            phone.Run("type searchBar xyz");
            var nothing = phone.Run("enter searchBar");
            // A search with no match keeps the folder list in place instead of emptying it, since
            // the first folder is still shown.
            Assert.Contains("#0 Reglamentos | Reglamentos vigentes", nothing);

            phone.Run("type searchBar crédito");
            var found = phone.Run("enter searchBar");
            Assert.Contains("[ListView xFilesList] 1 item", found);

            // The screen shows the file detail request path, so this checks which file ids the app
            // asks for.
            Assert.Contains("/api/Files/GetFileDetail/7/2", phone.Run("item xFilesList 0"));
        }

        [Fact]
        public void CommercialAgreementsCategorySubCategoryCouponsAndInfo()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Convenios");

            var sub = phone.Run("item searchResults 0");
            Assert.Contains("[Label] Salud", sub);
            Assert.Contains("#1 Ópticas", sub);

            // The same command runs twice. The first picks the Salud category and shows its
            // subcategories; the second opens the first subcategory's coupons page.
            var coupons = phone.Run("item searchResults 0");
            Assert.Contains("(CommercialAgreementPage)", coupons);
            Assert.Contains("5 % en cuidado personal - 5.00%", coupons);

            var info = phone.Run("item xCommercialAgreementsList 1");
            Assert.Contains("--- popup (CommercialAgreementCouponInfoPage) ---", info);
            Assert.Contains("[Label] Un cupón por compra.", info);

            Assert.DoesNotContain("popup", phone.Run("tap Cerrar"));
        }

        [Fact]
        public void SaleInvoicesForTheLastDaysAndTheirDetail()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            var list = phone.Open("Facturas");
            Assert.Contains("[ListView xInvoiceList] 2 items", list);

            var detail = phone.Run("item xInvoiceList 1");
            Assert.Contains("--- popup (PopupInvoicePage) ---", detail);
            // Amounts in this popup are written with a space between thousands and a decimal
            // comma, unlike the deduction screens.
            Assert.Contains("2 Cafés 2 000,00", detail);
            Assert.Contains("Total: 11 300,00", detail);
            phone.Run("tap Cerrar");

            phone.Run("type xDaysEntry 90");
            var wider = phone.Run("tap Buscar");
            // Widening to 90 days brings in a third invoice.
            Assert.Contains("#2 Factura 100003", wider);

            phone.Run("type xDaysEntry abc");
            // A days value that is not a number still lists 3 items, the same as the 90-day
            // search.
            Assert.Contains("[ListView xInvoiceList] 3 items", phone.Run("tap Buscar"));
        }

        [Fact]
        public void ExternalLinksListAndOpenOne()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            var list = phone.Open("Enlaces");
            Assert.Contains("[ListView xLinkList] 3 items", list);

            var opened = phone.Run("item xLinkList 1");
            Assert.Contains("[OpenUri] https://www.coopeana.example/reglamentos", opened);
        }
    }
}
