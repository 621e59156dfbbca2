// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class AgendaEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Agenda/GetSite", c => new { VloListSite = c.Catalog("AgendaSites") });
        router.Post("Agenda/GetServiceType", c => new { VloListServiceType = c.Catalog("AgendaServiceTypes").Where(t => c.IntOrNull("BKNG_Site_Id") is not > 0 || (int)t["BKNG_Site_Id"] == c.Int("BKNG_Site_Id")) });
        router.Post("Agenda/GetProfessional", c => new { VloListProfessional = c.Catalog("AgendaProfessionals").Where(p => c.IntOrNull("BKNG_ServiceType_Id") is not > 0 || (int)p["BKNG_ServiceType_Id"] == c.Int("BKNG_ServiceType_Id")) });
        router.Post("Agenda/GetAgenda", Agenda);
        router.Post("Agenda/InsertCustomerOnAgenda", Book);
        router.Post("Agenda/InsertCustomerOnWaitingList", Wait);
        router.Post("Agenda/GetCancellationReason", c => new { VloListCancellationReason = c.Catalog("AgendaCancellationReasons") });
        router.Post("Agenda/UpdateCustomerOnAgenda", Cancel);
        router.Post("Agenda/GetAgendasByCustomer", c => new { VloListAgenda = c.Mine("AgendaBookings").Where(b => (string)b["Status"] == "RES").Select(b => Slot(c, (long)b["BKNG_ServiceTypeAgenda_Id"])).Where(s => s != null).Select(Public), updatedCustomer = false });
    }

    private static JObject Slot(Call c, long id)
    {
        return CoreState.Find(c.Catalog("AgendaSlots"), "BKNG_ServiceTypeAgenda_Id", id);
    }

    private static JObject Public(JObject slot)
    {
        var copy = (JObject)slot.DeepClone();
        copy.Remove("WaitingList");
        return copy;
    }

    private static bool Matches(Call c, JToken slot, string field)
    {
        return c.IntOrNull(field) is not > 0 || (int)slot[field] == c.Int(field);
    }

    private static object Agenda(Call c)
    {
        var day = c.Date("CurrentDate")?.Date;
        return new
        {
            VloListAgenda = c.Catalog("AgendaSlots").OfType<JObject>()
                .Where(s => day == null ? (DateTime)s["ServiceTypeAgenda_Date"] >= c.Today : ((DateTime)s["ServiceTypeAgenda_Date"]).Date == day)
                .Where(s => Matches(c, s, "BKNG_Site_Id") && Matches(c, s, "BKNG_ServiceType_Id") && Matches(c, s, "BKNG_Professional_Id"))
                .OrderBy(s => (DateTime)s["ServiceTypeAgenda_Date"]).ThenBy(s => (string)s["ServiceTypeAgenda_Time"])
                .Select(Public),
            updatedCustomer = false,
        };
    }

    private static object Refuse(Call c, string message)
    {
        c.Message = message;
        return new { VloListAgenda = new JArray(), updatedCustomer = false };
    }

    private static object Done(Call c, string message)
    {
        c.Message = message;
        return new { VloListAgenda = new JArray(), updatedCustomer = true };
    }

    private static object Book(Call c)
    {
        var slot = Slot(c, c.Long("BKNG_ServiceTypeAgenda_Id"));
        if (slot == null || (DateTime)slot["ServiceTypeAgenda_Date"] < c.Today)
        {
            return Refuse(c, "El espacio de agenda no existe o ya pasó.");
        }
        var bookings = c.Mine("AgendaBookings");
        if (bookings.Any(b => (long)b["BKNG_ServiceTypeAgenda_Id"] == (long)slot["BKNG_ServiceTypeAgenda_Id"] && (string)b["Status"] == "RES"))
        {
            return Refuse(c, "Ya tiene una reserva en ese espacio.");
        }
        if ((int)slot["ServiceTypeAgenda_CurrentPeople"] >= (int)slot["ServiceTypeAgenda_MaximumPeople"])
        {
            return Refuse(c, "No hay cupos disponibles en ese espacio. Puede inscribirse en la lista de espera.");
        }
        slot["ServiceTypeAgenda_CurrentPeople"] = (int)slot["ServiceTypeAgenda_CurrentPeople"] + 1;
        bookings.Add(new JObject { ["BKNG_ServiceTypeAgenda_Id"] = slot["BKNG_ServiceTypeAgenda_Id"], ["Status"] = "RES", ["Date"] = c.Now });
        var when = $"{(DateTime)slot["ServiceTypeAgenda_Date"]:dd/MM/yyyy} {((string)slot["ServiceTypeAgenda_Time"])[..5]}";
        c.AddFeed("Cita reservada", $"{slot["BKNG_ServiceType_IdName"]} el {when}");
        return Done(c, $"Su cita de {slot["BKNG_ServiceType_IdName"]} con {slot["BKNG_Professional_IdName"]} quedó reservada para el {when}.");
    }

    private static object Wait(Call c)
    {
        var slot = Slot(c, c.Long("BKNG_ServiceTypeAgenda_Id"));
        if (slot == null || (DateTime)slot["ServiceTypeAgenda_Date"] < c.Today)
        {
            return Refuse(c, "El espacio de agenda no existe o ya pasó.");
        }
        if ((int)slot["ServiceTypeAgenda_CurrentPeople"] < (int)slot["ServiceTypeAgenda_MaximumPeople"])
        {
            return Refuse(c, "Ese espacio todavía tiene cupos; puede reservarlo directamente.");
        }
        var waiting = (JArray)slot["WaitingList"];
        if (waiting.Any(w => (int)w == c.CustomerId) || c.Mine("AgendaBookings").Any(b => (long)b["BKNG_ServiceTypeAgenda_Id"] == (long)slot["BKNG_ServiceTypeAgenda_Id"] && (string)b["Status"] == "RES"))
        {
            return Refuse(c, "Ya está inscrito en ese espacio.");
        }
        waiting.Add(c.CustomerId);
        return Done(c, "Quedó en la lista de espera; le avisaremos si se libera un cupo.");
    }

    private static object Cancel(Call c)
    {
        if (CoreState.Find(c.Catalog("AgendaCancellationReasons"), "BKNG_CancellationReason_Id", c.Int("BKNG_CancellationReason_Id")) == null)
        {
            return Refuse(c, "Seleccione el motivo de la cancelación.");
        }
        var booking = c.Mine("AgendaBookings").OfType<JObject>().FirstOrDefault(b => (long)b["BKNG_ServiceTypeAgenda_Id"] == c.Long("BKNG_ServiceTypeAgenda_Id") && (string)b["Status"] == "RES");
        if (booking == null)
        {
            return Refuse(c, "No tiene una reserva en ese espacio.");
        }
        var slot = Slot(c, (long)booking["BKNG_ServiceTypeAgenda_Id"]);
        booking["Status"] = "CAN";
        booking["BKNG_CancellationReason_Id"] = c.Int("BKNG_CancellationReason_Id");
        slot["ServiceTypeAgenda_CurrentPeople"] = Math.Max(0, (int)slot["ServiceTypeAgenda_CurrentPeople"] - 1);
        c.AddFeed("Cita cancelada", $"{slot["BKNG_ServiceType_IdName"]} el {(DateTime)slot["ServiceTypeAgenda_Date"]:dd/MM/yyyy}");
        return Done(c, "Su cita fue cancelada.");
    }
}
