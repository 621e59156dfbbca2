// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class B2BEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Customer/GetB2BCustomerTransactions", Transactions);
        router.Post("Customer/AuthorizeB2BCustomerTransactions", c => Answer(c, true));
        router.Post("Customer/RejectB2BCustomerTransactions", c => Answer(c, false));
        router.Post("Customer/B2BSupplierRelationship", c => new { Suppliers = c.Mine("Suppliers").OrderBy(s => (int)s["ServerCustomer_Order"]) });
        router.Get("api/Customer/GetSupplierLogo", (s, a) => Images.Png(ApplicationEndpoints.Arg(a, 0), 96, 96));
    }

    private static bool Pending(JToken transaction)
    {
        var request = transaction["TransactionAuthorizationRequest"];
        return request != null && request.Type == JTokenType.Object
            && (string)request["CustomerTransactionAuthorizationRequest_Type"] == "CU"
            && (string)request["CustomerTransactionAuthorizationRequest_Status"] == "PEN";
    }

    private static object Transactions(Call c)
    {
        var all = c.Mine("B2BTransactions").OrderByDescending(t => (DateTime)t["CustomerTransaction_TransactionDate"]);
        if (c.Long("B2BC_CustomerTransaction_Id") != 0)
        {
            return new { Transactions = new[] { c.Own("B2BTransactions", "B2BC_CustomerTransaction_Id", c.Long("B2BC_CustomerTransaction_Id"), "La transacción no existe.") } };
        }
        if (string.Equals(c.Str("StatusType"), "PEN", StringComparison.OrdinalIgnoreCase))
        {
            return new { Transactions = all.Where(Pending) };
        }
        return new { Transactions = all };
    }

    private static object Answer(Call c, bool approve)
    {
        var transaction = c.Own("B2BTransactions", "B2BC_CustomerTransaction_Id", c.Long("B2BC_CustomerTransaction_Id"), "La transacción no existe.");
        var requestId = c.Long("B2BC_CustomerTransactionAuthorizationRequest_Id");
        if (!Pending(transaction) || (requestId != 0 && (long)transaction["TransactionAuthorizationRequest"]["B2BC_CustomerTransactionAuthorizationRequest_Id"] != requestId))
        {
            throw new CoreFault("La transacción no tiene una autorización pendiente.");
        }
        var request = transaction["TransactionAuthorizationRequest"];
        request["CustomerTransactionAuthorizationRequest_Status"] = approve ? "APR" : "REJ";
        request["CustomerTransactionAuthorizationRequest_ResponseDate"] = c.Now;
        request["CustomerTransactionAuthorizationRequest_ResponseValue"] = approve ? 1 : 0;
        transaction["CustomerTransaction_TransactionStatus"] = approve ? "APR" : "REJ";
        transaction["TransactionStatusDescription"] = approve ? "Aprobada" : "Rechazada";
        transaction["CustomerTransaction_AuthorizationResult"] = approve ? 1 : 0;
        transaction["AuthorizationResultDescription"] = approve ? "Autorizada por el asociado" : "Rechazada por el asociado";
        transaction["CustomerTransaction_ResponseDate"] = c.Now;
        c.AddFeed(approve ? "Transacción B2B autorizada" : "Transacción B2B rechazada", $"{transaction["CustomerTransaction_AppId"]} de {transaction["SupplierRelationship_FullName"]}");
        c.Message = $"La transacción {transaction["CustomerTransaction_AppId"]} fue {(approve ? "autorizada" : "rechazada")}.";
        return null;
    }
}
