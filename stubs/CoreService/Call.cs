// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService;

public sealed class Call
{
    public Call(CoreState state, JObject body, JObject customer)
    {
        State = state;
        Body = body;
        Customer = customer;
    }

    public CoreState State { get; }

    public JObject Body { get; }

    public JObject Customer { get; set; }

    public int CustomerId => Customer == null ? 0 : (int)Customer["CustomerId"];

    public string Message { get; set; } = "";

    public string Token { get; set; }

    public DateTime Today => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);

    public DateTime Now => DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

    public JArray Mine(string name)
    {
        return CoreState.List(Customer, name);
    }

    public JArray Catalog(string name)
    {
        return State.List(name);
    }

    public JToken Get(string name)
    {
        var token = Body.GetValue(name, StringComparison.OrdinalIgnoreCase);
        return token == null || token.Type == JTokenType.Null ? null : token;
    }

    public string Str(string name)
    {
        return (string)Get(name);
    }

    public int? IntOrNull(string name)
    {
        var token = Get(name);
        return token == null || (token.Type == JTokenType.String && string.IsNullOrWhiteSpace((string)token)) ? null : (int)(decimal)token;
    }

    public int Int(string name)
    {
        return IntOrNull(name) ?? 0;
    }

    public long Long(string name)
    {
        var token = Get(name);
        return token == null ? 0 : (long)(decimal)token;
    }

    public decimal Dec(string name)
    {
        var token = Get(name);
        return token == null ? 0 : (decimal)token;
    }

    public bool Bool(string name)
    {
        var token = Get(name);
        return token != null && (token.Type == JTokenType.Boolean ? (bool)token : (string)token == "1");
    }

    public DateTime? Date(string name)
    {
        var token = Get(name);
        if (token == null)
        {
            return null;
        }
        var date = token.Type == JTokenType.Date ? (DateTime)token : DateTime.Parse((string)token, System.Globalization.CultureInfo.InvariantCulture);
        return date == DateTime.MinValue ? null : date;
    }

    public string Action(string name, params string[] members)
    {
        var token = Get(name);
        if (token == null)
        {
            return members[0];
        }
        if (token.Type == JTokenType.Integer)
        {
            var index = (int)token;
            return index >= 0 && index < members.Length ? members[index] : "";
        }
        return members.FirstOrDefault(m => string.Equals(m, (string)token, StringComparison.OrdinalIgnoreCase)) ?? "";
    }

    public JObject Own(string list, string field, long id, string notFound)
    {
        return CoreState.Find(Mine(list), field, id) ?? throw new CoreFault(notFound);
    }

    public void AddFeed(string title, string description)
    {
        Mine("Feed").AddFirst(new JObject
        {
            ["Title"] = title,
            ["Description"] = description,
            ["TransactionTime"] = Now,
        });
    }
}
