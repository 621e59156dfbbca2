// Part of the stand-in for the bank's core web service.
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CoreService;

public sealed class CoreState
{
    private static readonly Regex RelativeDate = new Regex(@"^@today([+-]\d+)?$");

    public CoreState(JObject data)
    {
        Data = data;
    }

    public JObject Data { get; }

    public object Sync { get; } = new object();

    public string BaseUrl { get; set; } = "http://127.0.0.1:5080/";

    public Dictionary<string, int> Tokens { get; } = new Dictionary<string, int>();

    public int AppVersionId => (int)Data["App"]["AppVersionInfo"]["APP_ServerApplicationVersion_Id"];

    public JArray Customers => List("Customers");

    public static CoreState Load(string path)
    {
        using var reader = new JsonTextReader(File.OpenText(path))
        {
            FloatParseHandling = FloatParseHandling.Decimal,
            DateParseHandling = DateParseHandling.None,
        };
        var data = JObject.Load(reader);
        foreach (var value in data.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.String).ToList())
        {
            var text = (string)value;
            var match = RelativeDate.Match(text);
            if (match.Success)
            {
                value.Value = DateTime.SpecifyKind(DateTime.Today.AddDays(match.Groups[1].Success ? int.Parse(match.Groups[1].Value) : 0), DateTimeKind.Unspecified);
            }
            else if (Regex.IsMatch(text, @"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}$"))
            {
                value.Value = DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        return new CoreState(data);
    }

    public JArray List(string name)
    {
        return List(Data, name);
    }

    public static JArray List(JObject owner, string name)
    {
        if (owner[name] is JArray list)
        {
            return list;
        }
        list = new JArray();
        owner[name] = list;
        return list;
    }

    public static JObject Find(JArray list, string field, long id)
    {
        return list.OfType<JObject>().FirstOrDefault(i => i[field] != null && i[field].Type == JTokenType.Integer && (long)i[field] == id);
    }

    public static int NextId(JArray list, string field)
    {
        return list.OfType<JObject>().Select(i => i[field] != null && i[field].Type == JTokenType.Integer ? (int)i[field] : 0).DefaultIfEmpty(0).Max() + 1;
    }

    public JObject Customer(string userName)
    {
        return Customers.OfType<JObject>().FirstOrDefault(c => string.Equals((string)c["UserName"], userName, StringComparison.OrdinalIgnoreCase));
    }

    public JObject Customer(int customerId)
    {
        return Find(Customers, "CustomerId", customerId);
    }

    public JObject CustomerByToken(string token)
    {
        return token != null && Tokens.TryGetValue(token, out var id) ? Customer(id) : null;
    }
}
