// Part of the stand-in for the bank's core web service.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class TicketEndpoints
{
    public static void Map(Router router)
    {
        router.Post("CustomerService/GetCustomerServiceTickets", c => new { CustomerServiceTickets = c.Mine("Tickets").OrderByDescending(t => (DateTime)t["Date_Create"]), ServiceTypes = new JArray(), ServiceTicketTH = new JArray() });
        router.Post("CustomerService/GetCustomerServiceTicketComments", Comments);
        router.Post("CustomerService/GetCustomerServiceTypes", c => new { CustomerServiceTickets = new JArray(), ServiceTypes = c.Catalog("ServiceTypes").Where(t => (int?)t["Active"] == 1), ServiceTicketTH = new JArray() });
        router.Post("CustomerService/CreateCustomerServiceTicket", Create);
        router.Post("CustomerService/AddCustomerServiceTicketComment", AddComment);
        router.Get("api/CustomerService/GetFile", File);
    }

    private static JObject Ticket(Call c)
    {
        return c.Own("Tickets", "CSRV_ServiceTicket_Id", c.Long("CSRV_ServiceTicket_Id"), "La solicitud no existe o no le pertenece.");
    }

    private static object Comments(Call c)
    {
        var ticket = Ticket(c);
        return new
        {
            CustomerServiceTickets = new JArray(),
            ServiceTypes = new JArray(),
            ServiceTicket = ticket,
            ServiceTicketTH = c.Mine("TicketComments")
                .Where(t => (long)t["CSRV_ServiceTicket_Id"] == (long)ticket["CSRV_ServiceTicket_Id"] && (int?)t["ServiceTicketTH_ShowToCustomer"] == 1)
                .OrderBy(t => (DateTime)t["Date_Create"]).ThenBy(t => (long)t["CSRV_ServiceTicketTH_Id"])
                .Select(t => Formatted((JObject)t)),
        };
    }

    private static JObject Formatted(JObject comment)
    {
        var copy = (JObject)comment.DeepClone();
        copy["Formatted_DateTimeCreate"] = ((DateTime)comment["Date_Create"]).ToString("dd/MM/yyyy hh:mm tt", CultureInfo.GetCultureInfo("es-CR"));
        return copy;
    }

    private static void AddRow(Call c, JObject ticket, string detail)
    {
        var rows = c.Mine("TicketComments");
        var id = CoreState.NextId(rows, "CSRV_ServiceTicketTH_Id");
        rows.Add(new JObject
        {
            ["CSRV_ServiceTicketTH_Id"] = id,
            ["CSRV_ServiceTicket_Id"] = ticket["CSRV_ServiceTicket_Id"],
            ["ServiceTicketTH_TransactionNumber"] = $"{ticket["CSRV_ServiceTicket_Id"]}-{id}",
            ["ServiceTicketTH_Detail"] = detail,
            ["ServiceTicketTH_ShowToCustomer"] = 1,
            ["ServiceTicketTH_AttentionStatus"] = ticket["ServiceTicket_AttentionStatus"],
            ["Usuario_Nombre"] = c.Customer["User"]["UserName"],
            ["PERS_Entity_Name"] = c.Customer["Person"]["FullName"],
            ["Date_Create"] = c.Now,
            ["Active"] = 1,
        });
        ticket["ServiceTicket_LastFeedbackDate"] = c.Now;
    }

    private static object Create(Call c)
    {
        var type = CoreState.Find(c.Catalog("ServiceTypes"), "CSRV_ServiceType_Id", c.Int("CSRV_ServiceType_Id")) ?? throw new CoreFault("Seleccione el tipo de solicitud.");
        var description = c.Str("ServiceTicket_Description");
        var detail = c.Str("ServiceTicket_Detail");
        if (string.IsNullOrWhiteSpace(description))
        {
            throw new CoreFault("Indique el asunto de la solicitud.");
        }
        if (string.IsNullOrWhiteSpace(detail))
        {
            throw new CoreFault("Describa su solicitud.");
        }
        var tickets = c.Mine("Tickets");
        var id = Math.Max(CoreState.NextId(tickets, "CSRV_ServiceTicket_Id"), 1001);
        var ticket = new JObject
        {
            ["CSRV_ServiceTicket_Id"] = id,
            ["ServiceTicket_AppId"] = $"TK-{id:D6}",
            ["CSRV_ServiceCategory_Id"] = 1,
            ["ServiceTicket_Description"] = description.Trim(),
            ["ServiceTicket_Detail"] = detail.Trim(),
            ["PERS_Entity_Id"] = c.Customer["Person"]["PERS_Entity_ID"],
            ["CSRV_ServiceType_Id"] = type["CSRV_ServiceType_Id"],
            ["CSRV_ServiceSubType_Id"] = 0,
            ["ServiceTicket_AttentionStatus"] = "PEN",
            ["ServiceTicket_IssueDate"] = c.Now,
            ["ServiceTicket_IssueBy"] = c.Customer["User"]["UserName"],
            ["Date_Create"] = c.Now,
            ["Active"] = 1,
            ["CSRV_ServiceType_Description"] = type["ServiceType_Name"],
            ["PERS_Entity_Description"] = c.Customer["Person"]["FullName"],
            ["CSRV_ServiceRequestStatusType_Description"] = "Pendiente",
            ["Usuario_Nombre"] = c.Customer["User"]["UserName"],
        };
        tickets.Add(ticket);
        AddRow(c, ticket, detail.Trim());
        c.AddFeed("Solicitud de servicio", $"{ticket["ServiceTicket_AppId"]}: {description.Trim()}");
        c.Message = $"Se registró la solicitud {ticket["ServiceTicket_AppId"]}.";
        return null;
    }

    private static object AddComment(Call c)
    {
        var ticket = Ticket(c);
        if ((string)ticket["ServiceTicket_AttentionStatus"] == "FIN")
        {
            throw new CoreFault("La solicitud está finalizada; no admite más comentarios.");
        }
        if (string.IsNullOrWhiteSpace(c.Str("ServiceTicketComment")))
        {
            throw new CoreFault("Escriba un comentario.");
        }
        AddRow(c, ticket, c.Str("ServiceTicketComment").Trim());
        return null;
    }

    private static object File(CoreState state, string[] args)
    {
        var id = ApplicationEndpoints.Arg(args, 1);
        var row = state.Customers.SelectMany(c => CoreState.List((JObject)c, "TicketComments")).OfType<JObject>()
            .FirstOrDefault(t => (long)t["CSRV_ServiceTicketTH_Id"] == id && t["ServiceTicketTH_File"] != null);
        if (row == null)
        {
            return null;
        }
        var name = (string)row["ServiceTicketTH_FileName"] ?? "";
        var type = name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? "application/pdf" : name.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) ? "image/jpeg" : "image/png";
        return new FileReply(Convert.FromBase64String((string)row["ServiceTicketTH_File"]), type);
    }
}
