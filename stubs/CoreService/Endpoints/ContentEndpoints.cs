// Part of the stand-in for the bank's core web service.
using System.Net;
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class ContentEndpoints
{
    public static void Map(Router router)
    {
        router.Post("CommercialAgreement/GetCommercialAgreementCategories", c => new { Categories = c.Catalog("CommercialCategories").Where(k => ((int?)k["CommercialAgreementCategoryType_ParentId"] ?? 0) == c.Int("ID")), Agreements = new JArray() });
        router.Post("CommercialAgreement/GetCommercialAgreementCoupons", c => new { Categories = new JArray(), Agreements = c.Catalog("CommercialAgreements").Where(a => (int)a["EBANK_CommercialAgreementCategoryType_Id"] == c.Int("ID")) });
        router.Post("ExternalLinks/GetExternalLinks", c => new { DataExternalLinks = c.Catalog("ExternalLinks").OrderBy(l => (int)l["ExternalLink_Order"]) });
        router.Post("Files/GetFiles", c => new { Documents = c.Catalog("Documents") });
        router.Post("Sale/SaleInvoice", Sale);
        router.Get("api/CommercialAgreement/GetCommercialCouponImage", (s, a) => Images.Png(ApplicationEndpoints.Arg(a, 1) + 70, 200, 120));
        router.Get("api/CommercialAgreement/GetCommercialImage", (s, a) => Images.Png(ApplicationEndpoints.Arg(a, 1) + 90, 200, 120));
        router.Get("api/ExternalLinks/GetExternalLinkImage", (s, a) => Images.Png(ApplicationEndpoints.Arg(a, 1) + 110, 96, 96));
        router.Get("api/Files/GetFileDetail", FileDetail);
    }

    private static object FileDetail(CoreState state, string[] args)
    {
        var document = CoreState.Find(state.List("Documents"), "EBANK_UploadDocument_Id", ApplicationEndpoints.Arg(args, 1));
        if (document == null || (bool)document["IsFolder"])
        {
            return null;
        }
        return new FileReply(Images.Pdf(new[] { (string)document["UploadDocument_Title"], (string)document["UploadDocument_Detail"], "", "Documento de ejemplo del servicio de la cooperativa." }), "application/pdf");
    }

    private static object Sale(Call c)
    {
        var invoices = c.Mine("Invoices");
        if (c.Action("Action", "GetInvoices", "GetInvoiceDetail") == "GetInvoiceDetail")
        {
            var invoice = c.Own("Invoices", "SALE_Invoice_Id", c.Long("SALE_Invoice_Id"), "La factura no existe.");
            var lines = string.Join("", invoice["Lines"].Select(l => $"<li>{WebUtility.HtmlEncode((string)l)}</li>"));
            return new
            {
                SaleInvoiceList = new[] { invoice },
                InvoiceData = $"<h3>Factura {invoice["Invoice_Number"]}</h3><p>{(DateTime)invoice["Invoice_IssueDate"]:dd/MM/yyyy} - {WebUtility.HtmlEncode((string)invoice["Warehouse_Name"])}</p><ul>{lines}</ul><p>Impuestos: {SavingsEndpoints.Amount((decimal)invoice["Invoice_Taxes"])}</p><p><b>Total: {SavingsEndpoints.Amount((decimal)invoice["Invoice_Total"])}</b></p>",
            };
        }
        var days = c.Int("Days") > 0 ? c.Int("Days") : 30;
        return new { SaleInvoiceList = invoices.Where(i => (DateTime)i["Invoice_IssueDate"] >= c.Today.AddDays(-days)).OrderByDescending(i => (DateTime)i["Invoice_IssueDate"]), InvoiceData = "" };
    }
}
