// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class FeeEndpoints
{
    public static void Map(Router router)
    {
        router.Post("ManagementFee/FeeManagement", FeeManagement);
    }

    private static object FeeManagement(Call c)
    {
        var statuses = c.Catalog("FeeStatusTypes").Where(s => (int?)s["CustomerFeeStatusType_EbankAllowViewing"] == 1);
        var status = c.Int("MFEE_CustomerFeeStatusType_Id");
        var fees = c.Mine("Fees").Where(f => status == 0 || (int)f["MFEE_CustomerFeeStatusType_Id"] == status).OrderBy(f => (DateTime)f["CustomerFee_DateFrom"]).ToList();
        switch (c.Action("Action", "GetStatus", "GetFeesByStatus", "GetCustomerStatement"))
        {
            case "GetStatus":
                return new { CustomerFeeStatusTypeList = statuses, MFEE_CustomerFeeList = new JArray(), Report = new JArray() };
            case "GetFeesByStatus":
                if (status != 0 && !statuses.Any(s => (int)s["MFEE_CustomerFeeStatusType_Id"] == status))
                {
                    throw new CoreFault("Ese estado de cuotas no se puede consultar.");
                }
                return new { CustomerFeeStatusTypeList = statuses, MFEE_CustomerFeeList = fees, Report = new JArray() };
            case "GetCustomerStatement":
                if (fees.Count == 0)
                {
                    throw new CoreFault("No hay cuotas para el estado indicado.");
                }
                var pages = fees.Chunk(10).Select(page => Images.PngBytes(595, 842, new byte[] { 245, 248, 250 })).ToList();
                return new { CustomerFeeStatusTypeList = statuses, MFEE_CustomerFeeList = fees, Report = pages };
            default:
                throw new CoreFault("Acción de cuotas no soportada.");
        }
    }
}
