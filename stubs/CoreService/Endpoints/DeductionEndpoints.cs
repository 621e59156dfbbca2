// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class DeductionEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Deductions/GetProcessDeductions", c => new { ProcessDeductions = c.Mine("DeductionProcesses") });
        router.Post("Deductions/GetDeductionsProcessDetail", Detail);
    }

    private static object Detail(Call c)
    {
        var process = c.Own("DeductionProcesses", "DEDU_ProcessDefinition_Id", c.Int("DEDU_ProcessDefinition_Id"), "El proceso de deducción no existe.");
        var collected = (bool)process["Collected"];
        var factor = (decimal)c.State.Data["Periodicity"]["Periodicity_MonthlyFactor"];
        var lines = new List<JObject>();
        void Line(string kind, string appId, string description, decimal monthly)
        {
            var requested = Math.Round(monthly / factor, 2);
            lines.Add(new JObject
            {
                ["DEDU_ProcessDetail_Id"] = (int)process["DEDU_ProcessDefinition_Id"] * 1000 + lines.Count + 1,
                ["DEDU_ProcessDefinition_Id"] = process["DEDU_ProcessDefinition_Id"],
                ["TipoElemento"] = kind,
                ["ElementAppId"] = appId,
                ["ProcessDetail_ElementCode"] = appId,
                ["ProcessDetail_CollectDescription"] = description,
                ["CUST_Customer_Id"] = c.CustomerId,
                ["Cedula"] = c.Customer["Person"]["Person_IdNumber"],
                ["NombreEmpleado"] = c.Customer["Person"]["FullName"],
                ["Descripcion"] = description,
                ["CantiadaSolicitada"] = requested,
                ["CantidadDeducida"] = collected ? requested : 0m,
                ["ProcessDetail_DeductionPriority"] = lines.Count + 1,
                ["ProcessDetail_PercentageorAmount"] = "M",
                ["IncludeInTotalAmount"] = collected,
                ["ProcessDetail_PaymentDate"] = collected ? process["ProcessDefinition_SavingsDateTo"] : null,
            });
        }
        foreach (var account in c.Mine("SavingsAccounts").Where(a => (decimal)a["SavingsAccountCollect_MonthlyAmount"] > 0 && (string)a["Currency_Code"] != "USD"))
        {
            Line("AHORRO", (string)account["SavingsAccount_Number"], $"{account["SavingsAccountType_Name"]} - {account["SavingsAccount_Name"]}", (decimal)account["SavingsAccountCollect_MonthlyAmount"]);
        }
        foreach (var loan in c.Mine("Loans").Where(l => (string)l["Status"] == "ACT"))
        {
            Line("CREDITO", (string)loan["LoanOperation_AppId"], $"Cuota {loan["LoanType_Name"]}", (decimal)loan["LoanOperation_MonthlyPayment"]);
        }
        return new { DeductionsDetail = lines };
    }
}
