// Part of the stand-in for the bank's core web service.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class CustomerEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Customer/GetCustomerPhoto", c => new { Data = c.Customer["Person"] });
        router.Post("Customer/GetCustomerNotificationUnreadedCount", c => new { PushNotifications = new JArray(), UnreadedCount = Unread(c) });
        router.Post("Customer/GetCustomerInformation", PersonInformation);
        router.Post("Customer/UpdateCustomerInformation", UpdateInformation);
        router.Post("Customer/GetCustomerPeriodicity", c => c.State.Data["Periodicity"]);
        router.Post("Customer/GetCustomerNotification", c => new { PushNotifications = c.Mine("Notifications").OrderByDescending(n => (DateTime)n["Date_Create"]), UnreadedCount = Unread(c) });
        router.Post("Customer/UpdateCustomerNotification", UpdateNotification);
        router.Post("Customer/GetGeneralCustomerTransactions", c => new { Transactions = c.Mine("Feed").OrderByDescending(t => (DateTime)t["TransactionTime"]).Take(20) });
        router.Post("Customer/GetCustomerStatement", c => new { ReportFile = StatementLines(c).Chunk(20).Select(page => Images.PngBytes(595, 842, new byte[] { 250, 250, 245 })) });
        router.Post("Customer/GetCustomerPDFStatement", c => new { ReportFile = new[] { Images.Pdf(StatementLines(c)) } });
        router.Post("Customer/CheckTermAndConditionsLastVersionAccomplish", CheckTerms);
        router.Post("Customer/ProcessTermAndConditionAccomplish", AcceptTerms);
        router.Post("Customer/GetCustomerLastDateUpdate", c => new { CustomerUpdateCampaignData = c.Customer["UpdateCampaign"] });
        router.Post("Customer/InsertDataForCustomerUpdateCampaignDetail", CompleteCampaign);
    }

    private static int Unread(Call c)
    {
        return c.Mine("Notifications").Count(n => (int?)n["PushNotificationOutbox_OpenStatus"] == 0);
    }

    private static object PersonInformation(Call c)
    {
        var response = new JObject
        {
            ["Data"] = c.Customer["Person"],
            ["DataCountry"] = c.Catalog("Countries"),
            ["DataGenre"] = c.Catalog("Genders"),
            ["DataMaritalStatus"] = c.Catalog("MaritalStatus"),
            ["DataMigratoryStatus"] = c.Catalog("MigratoryStatus"),
            ["DataCUST_RegionList"] = c.Catalog("Regions"),
        };
        response.Merge(c.Customer["PersonExtras"]);
        return response;
    }

    private static object UpdateInformation(Call c)
    {
        if (c.Get("Data") is not JObject data)
        {
            throw new CoreFault("No se recibieron los datos personales.");
        }
        if (c.Int("Cust_Customer_Id") != 0 && c.Int("Cust_Customer_Id") != c.CustomerId)
        {
            throw new CoreFault("Solo puede actualizar sus propios datos.");
        }
        if (string.IsNullOrWhiteSpace((string)data["FullName"]))
        {
            throw new CoreFault("El nombre es obligatorio.");
        }
        var person = (JObject)c.Customer["Person"];
        foreach (var property in data.Properties().Where(p => p.Value.Type != JTokenType.Null && p.Name != "FullName" && !(p.Value.Type == JTokenType.Date && (DateTime)p.Value == DateTime.MinValue)))
        {
            person[property.Name] = property.Value.DeepClone();
        }
        person["FullName"] = string.Join(" ", new[] { "Person_FirstName1", "Person_FirstName2", "Person_LastName1", "Person_LastName2" }
            .Select(f => (string)person[f]).Where(s => !string.IsNullOrWhiteSpace(s)));
        person["Person_InformationLastUpdate"] = c.Now;
        var region = CoreState.Find(c.Catalog("Regions"), "CUST_Region_Id", c.Int("CUST_Region_Id"));
        if (region != null)
        {
            c.Customer["PersonExtras"]["CUST_Region_Id"] = region["CUST_Region_Id"];
            c.Customer["PersonExtras"]["RegionName"] = region["Region_Name"];
        }
        c.Customer["PersonExtras"]["PersonInformationUpdateRequired"] = false;
        c.AddFeed("Actualización de datos", "Se actualizaron sus datos personales");
        c.Message = "Sus datos se actualizaron con éxito.";
        return null;
    }

    private static object UpdateNotification(Call c)
    {
        var notification = c.Own("Notifications", "App_PushNotificationOutbox_Id", c.Long("App_PushNotificationOutbox_Id"), "La notificación no existe.");
        notification["PushNotificationOutbox_OpenStatus"] = 1;
        notification["PushNotificationOutbox_OpenDate"] = c.Now;
        return null;
    }

    private static List<string> StatementLines(Call c)
    {
        var year = c.Int("Year");
        var month = c.Int("Month");
        if (month < 1 || month > 12 || year < 2000)
        {
            throw new CoreFault("Indique un año y un mes válidos.");
        }
        if (new DateTime(year, month, 1) > c.Today)
        {
            throw new CoreFault("El estado de cuenta de ese período aún no está disponible.");
        }
        var culture = CultureInfo.GetCultureInfo("es-CR");
        var lines = new List<string>
        {
            $"Estado de cuenta {new DateTime(year, month, 1).ToString("MMMM yyyy", culture)}",
            $"Asociado: {c.Customer["Person"]["FullName"]} ({c.Customer["Person"]["Person_IdNumber"]})",
            "",
            "Ahorros",
        };
        foreach (var account in c.Mine("SavingsAccounts"))
        {
            lines.Add($"{account["SavingsAccount_Number"]} {account["SavingsAccount_Name"]}: saldo {((decimal)account["SavingsAccount_CapitalBalance"]).ToString("N2", culture)}");
            lines.AddRange(c.Mine("SavingsHistory")
                .Where(h => (int)h["SAV_SavingsAccount_Id"] == (int)account["SAV_SavingsAccount_Id"] && InMonth((DateTime)h["SavingsAccountTH_TransactionDate"], year, month))
                .Select(h => $"  {(DateTime)h["SavingsAccountTH_TransactionDate"]:dd/MM/yyyy} {h["TransactionType_Name"]} {((decimal)h["SavingsAccountTH_CapitalAmount"]).ToString("N2", culture)}"));
        }
        lines.Add("");
        lines.Add("Créditos");
        foreach (var loan in c.Mine("Loans"))
        {
            lines.Add($"{loan["LoanOperation_AppId"]} {loan["LoanType_Name"]}: saldo {((decimal)loan["LoanOperation_Balance"]).ToString("N2", culture)}");
            lines.AddRange(c.Mine("LoanTransactions")
                .Where(t => (long)t["LOAN_LoanOperation_Id"] == (long)loan["LOAN_LoanOperation_Id"] && InMonth((DateTime)t["LoanOperationTH_TransactionByUserDate"], year, month))
                .Select(t => $"  {(DateTime)t["LoanOperationTH_TransactionByUserDate"]:dd/MM/yyyy} {t["TransactionType_Name"]} {((decimal)t["LoanOperationTH_TransactionAmount"]).ToString("N2", culture)}"));
        }
        return lines;
    }

    private static bool InMonth(DateTime date, int year, int month)
    {
        return date.Year == year && date.Month == month;
    }

    private static object CheckTerms(Call c)
    {
        var terms = c.State.Data["TermAndConditions"];
        var accomplished = (int?)c.Customer["AcceptedTermAndConditions_Id"] == (int)terms["EBANK_TermAndConditions_Id"];
        return new
        {
            IsLastVersionAccomplish = accomplished,
            TermAndConditions = new { EBANK_TermAndConditions_Id = (int)terms["EBANK_TermAndConditions_Id"] },
            TermAndConditionsText = accomplished ? "" : (string)terms["Text"],
        };
    }

    private static object AcceptTerms(Call c)
    {
        var current = (int)c.State.Data["TermAndConditions"]["EBANK_TermAndConditions_Id"];
        if (c.Int("TermAndConditions_Id") != current)
        {
            throw new CoreFault("La versión de los términos y condiciones no es la vigente.");
        }
        c.Customer["AcceptedTermAndConditions_Id"] = current;
        return null;
    }

    private static object CompleteCampaign(Call c)
    {
        var campaign = c.Customer["UpdateCampaign"] as JObject;
        if (campaign == null || (int)campaign["EBANK_CustomerUpdateCampaignDefinition_Id"] != c.Int("EBANK_CustomerUpdateCampaignDefinition_Id"))
        {
            throw new CoreFault("No tiene una campaña de actualización de datos pendiente.");
        }
        c.Mine("CompletedCampaigns").Add(campaign);
        c.Customer["UpdateCampaign"] = null;
        c.Message = "Gracias por actualizar sus datos.";
        return null;
    }
}
