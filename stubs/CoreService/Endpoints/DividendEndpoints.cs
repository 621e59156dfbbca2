// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class DividendEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Dividends/GetCustomerDividends", c => new { DividendsProcess = c.Mine("Dividends"), CustomerDividendsDetail = new JArray() });
        router.Post("Dividends/GetCustomerDividendsDetailInfo", Detail);
        router.Post("Dividends/GetGeneralInfo", GeneralInfo);
    }

    private static JObject Process(Call c)
    {
        return c.Own("Dividends", "DIVI_DistributionProcess_Id", c.Int("DIVI_DistributionProcess_Id"), "El proceso de excedentes no existe.");
    }

    private static object Detail(Call c)
    {
        var process = Process(c);
        if ((int?)process["DividendOnlineServiceDefinition_ShowCalculationDetail"] != 1)
        {
            throw new CoreFault("Este proceso de excedentes no muestra el detalle del cálculo.");
        }
        return new
        {
            DividendsProcess = new JArray(),
            CustomerDividendsDetail = c.Mine("DividendsMonthly").Where(m => (int)m["DIVI_DistributionProcess_Id"] == (int)process["DIVI_DistributionProcess_Id"]),
        };
    }

    private static object GeneralInfo(Call c)
    {
        var process = Process(c);
        var info = new JObject
        {
            ["DIVI_DistributionProcess_Id"] = process["DIVI_DistributionProcess_Id"],
            ["DistributionProcess_Code"] = process["DistributionProcess_Code"],
            ["DistributionProcess_Name"] = process["DistributionProcess_Name"],
            ["TotalExcedente"] = process["CustomerDividends_CalculatedAmount"],
            ["Adelantos"] = process["CustomerDividends_PrepaidAmount"],
            ["Capitalizacion"] = process["CustomerDividends_CapitalizationAmount"],
            ["Ahorros"] = process["CustomerDividends_SavingsAmount"],
            ["OtrosMovs"] = process["CustomerDividends_OtherTransactionAmount"],
            ["MenosIR"] = process["CustomerDividends_TaxAmount"],
            ["ExcedenteNeto"] = process["CustomerDividends_DividendsLiquidated"],
        };
        return new { DividendsProcess = new JArray(), CustomerDividendsDetail = new JArray(), GeneralInfo = info };
    }
}
