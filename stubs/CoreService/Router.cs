// Part of the stand-in for the bank's core web service.
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CoreService;

public sealed class Router
{
    private readonly Dictionary<string, Func<Call, object>> posts = new Dictionary<string, Func<Call, object>>(StringComparer.OrdinalIgnoreCase);
    private readonly HashSet<string> anonymous = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, Func<CoreState, string[], object>> gets = new Dictionary<string, Func<CoreState, string[], object>>(StringComparer.OrdinalIgnoreCase);

    public void Post(string action, Func<Call, object> handler, bool isAnonymous = false)
    {
        posts["api/" + action] = handler;
        if (isAnonymous)
        {
            anonymous.Add("api/" + action);
        }
    }

    public void Get(string path, Func<CoreState, string[], object> handler)
    {
        gets[path] = handler;
    }

    public async Task Handle(HttpContext context, CoreState state)
    {
        var path = context.Request.Path.Value.Trim('/');
        if (HttpMethods.IsPost(context.Request.Method) && posts.TryGetValue(path, out var handler))
        {
            using var reader = new StreamReader(context.Request.Body, Encoding.UTF8);
            var text = await reader.ReadToEndAsync();
            JObject body;
            try
            {
                body = string.IsNullOrWhiteSpace(text) ? new JObject() : (JObject)JToken.ReadFrom(new JsonTextReader(new StringReader(text)) { FloatParseHandling = FloatParseHandling.Decimal });
            }
            catch (Exception)
            {
                context.Response.StatusCode = 400;
                return;
            }
            await WriteJson(context, Run(state, path, handler, body, context.Request.Headers.Authorization.ToString()));
            return;
        }
        if (HttpMethods.IsGet(context.Request.Method))
        {
            var segments = path.Split('/');
            for (var n = segments.Length; n > 0; n--)
            {
                if (gets.TryGetValue(string.Join('/', segments.Take(n)), out var get))
                {
                    object result;
                    lock (state.Sync)
                    {
                        result = get(state, segments.Skip(n).ToArray());
                    }
                    if (result is FileReply file)
                    {
                        context.Response.ContentType = file.ContentType;
                        await context.Response.Body.WriteAsync(file.Content);
                    }
                    else if (result == null)
                    {
                        context.Response.StatusCode = 404;
                    }
                    else
                    {
                        await WriteJson(context, Envelope(state, JObject.FromObject(result), true, "", null, 0, new JObject()));
                    }
                    return;
                }
            }
        }
        context.Response.StatusCode = 404;
    }

    private JObject Run(CoreState state, string path, Func<Call, object> handler, JObject body, string authorization)
    {
        lock (state.Sync)
        {
            var token = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : null;
            var customer = state.CustomerByToken(token);
            if (customer == null && !anonymous.Contains(path))
            {
                return Envelope(state, new JObject(), false, "Su sesión no es válida o expiró. Ingrese de nuevo.", null, 0, body);
            }
            var call = new Call(state, body, customer);
            try
            {
                var result = handler(call);
                var response = result == null ? new JObject() : JObject.FromObject(result);
                return Envelope(state, response, true, call.Message, call.Token, call.CustomerId, body);
            }
            catch (CoreFault fault)
            {
                var response = Envelope(state, new JObject(), false, fault.Message, null, call.CustomerId, body);
                response["SessionTag"]["Validations"] = new JArray(fault.Validations);
                return response;
            }
            catch (Exception error) when (error is FormatException or InvalidCastException or OverflowException or ArgumentException)
            {
                Console.Error.WriteLine($"{path}: {error.Message}");
                return Envelope(state, new JObject(), false, "Los datos enviados no son válidos.", null, call.CustomerId, body);
            }
        }
    }

    private static JObject Envelope(CoreState state, JObject response, bool ok, string message, string token, int customerId, JObject body)
    {
        var requested = body["SessionTag"]?["AppVersionID"];
        var version = requested != null && requested.Type == JTokenType.Integer && (int)requested != 0 ? (int)requested : state.AppVersionId;
        response["SessionTag"] = new JObject
        {
            ["IsSuccessFull"] = ok,
            ["Message"] = message,
            ["AppVersionID"] = version,
            ["CustomerID"] = customerId,
            ["Token"] = token,
            ["Validations"] = new JArray(),
        };
        return response;
    }

    private static async Task WriteJson(HttpContext context, JObject response)
    {
        context.Response.StatusCode = 200;
        context.Response.ContentType = "application/json; charset=utf-8";
        await context.Response.WriteAsync(response.ToString(Formatting.None), Encoding.UTF8);
    }
}
