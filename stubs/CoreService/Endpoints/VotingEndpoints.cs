// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class VotingEndpoints
{
    public static void Map(Router router)
    {
        router.Post("ElectronicVote/Voting", Voting);
        router.Get("api/ElectronicVote/GetCandidateImage", (s, a) => Images.Png(ApplicationEndpoints.Arg(a, 1) + 30, 120, 120));
    }

    private static object Voting(Call c)
    {
        var action = c.Get("Action") != null
            ? c.Action("Action", "GetDefinitions", "GetVotingPositions", "GetCandidateProfile", "ProcessVotingOperation")
            : c.Get("CantidatesElected") is JArray { Count: > 0 } ? "ProcessVotingOperation"
            : c.Int("EVOTE_ElectionProcessCandidate_Id") > 0 ? "GetCandidateProfile"
            : c.Int("EVOTE_ElectionProcessDefinition_Id") > 0 ? "GetVotingPositions" : "GetDefinitions";
        switch (action)
        {
            case "GetDefinitions":
                return Response(Open(c).Select(Header), new JArray(), null);
            case "GetVotingPositions":
                return Response(new JArray(), Election(c)["Positions"], null);
            case "GetCandidateProfile":
                var candidate = c.Catalog("Elections").SelectMany(e => e["Positions"]).SelectMany(p => p["Candidates"])
                    .FirstOrDefault(x => (int)x["EVOTE_ElectionProcessCandidate_Id"] == c.Int("EVOTE_ElectionProcessCandidate_Id"))
                    ?? throw new CoreFault("El candidato no existe.");
                return Response(new JArray(), new JArray(), (string)candidate["ElectionProcessCandidate_Profile"]);
            case "ProcessVotingOperation":
                return Vote(c);
            default:
                throw new CoreFault("Operación de votación no soportada.");
        }
    }

    private static object Response(IEnumerable<JToken> definitions, JToken positions, string profile)
    {
        return new { Definitions = definitions, VotingPositions = positions, ElectionProcessCandidate_Profile = profile };
    }

    private static IEnumerable<JObject> Open(Call c)
    {
        var voted = c.Mine("Votes").Select(v => (int)v["EVOTE_ElectionProcessDefinition_Id"]).ToHashSet();
        return c.Catalog("Elections").OfType<JObject>().Where(e => (DateTime)e["From"] <= c.Now && (DateTime)e["To"] >= c.Today && !voted.Contains((int)e["EVOTE_ElectionProcessDefinition_Id"]));
    }

    private static JObject Header(JObject election)
    {
        var copy = (JObject)election.DeepClone();
        copy.Remove("Positions");
        copy.Remove("Results");
        return copy;
    }

    private static JObject Election(Call c)
    {
        var id = c.Int("EVOTE_ElectionProcessDefinition_Id");
        if (c.Mine("Votes").Any(v => (int)v["EVOTE_ElectionProcessDefinition_Id"] == id))
        {
            throw new CoreFault("Usted ya votó en este proceso electoral.");
        }
        return Open(c).FirstOrDefault(e => (int)e["EVOTE_ElectionProcessDefinition_Id"] == id) ?? throw new CoreFault("El proceso electoral no está abierto.");
    }

    private static object Vote(Call c)
    {
        var ballot = c.Get("CantidatesElected") as JArray ?? new JArray();
        if (c.Int("EVOTE_ElectionProcessDefinition_Id") == 0 && ballot.Count > 0)
        {
            c.Body["EVOTE_ElectionProcessDefinition_Id"] = ballot[0]["EVOTE_ElectionProcessDefinition_Id"];
        }
        var election = Election(c);
        var chosen = new JArray();
        foreach (var position in election["Positions"])
        {
            var marked = ballot.FirstOrDefault(p => (int?)p["EVOTE_ElectionProcessPosition_Id"] == (int)position["EVOTE_ElectionProcessPosition_Id"])
                ?? throw new CoreFault($"Falta su voto para {position["ElectionProcessPosition_Description"]}.");
            if ((bool?)marked["IsNull"] == true)
            {
                continue;
            }
            var valid = position["Candidates"].Select(x => (int)x["EVOTE_ElectionProcessCandidate_Id"]).ToHashSet();
            var elected = (marked["Candidates"] ?? new JArray()).Where(x => (bool?)x["Elected"] == true && valid.Contains((int)x["EVOTE_ElectionProcessCandidate_Id"]))
                .Select(x => (int)x["EVOTE_ElectionProcessCandidate_Id"]).ToList();
            var required = (int)position["ElectionProcessPosition_NumberOfCandidatesToBeElected"];
            if (elected.Count != required)
            {
                throw new CoreFault($"Para {position["ElectionProcessPosition_Description"]} debe elegir {required} candidato(s) o anular el voto.");
            }
            foreach (var id in elected)
            {
                chosen.Add(id);
            }
        }
        var results = election["Results"] as JObject ?? new JObject();
        foreach (var id in chosen)
        {
            results[id.ToString()] = ((int?)results[id.ToString()] ?? 0) + 1;
        }
        election["Results"] = results;
        c.Mine("Votes").Add(new JObject { ["EVOTE_ElectionProcessDefinition_Id"] = election["EVOTE_ElectionProcessDefinition_Id"], ["Candidates"] = chosen, ["Date"] = c.Now });
        c.Message = "Su voto quedó registrado. ¡Gracias por participar!";
        return Response(new JArray(), new JArray(), null);
    }
}
