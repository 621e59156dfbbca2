// Part of the stand-in for the bank's core web service.
using CoreService;

var url = "http://127.0.0.1:5080";
for (var i = 0; i < args.Length - 1; i++)
{
    if (args[i] == "--urls")
    {
        url = args[i + 1];
    }
}
var equalsForm = args.FirstOrDefault(a => a.StartsWith("--urls="));
if (equalsForm != null)
{
    url = equalsForm.Substring("--urls=".Length);
}

await using var host = await CoreServiceHost.StartAsync(url);
Console.WriteLine($"Core service stand-in listening on {host.BaseUrl} (seed {CoreServiceHost.SeedPath})");
await host.WaitForShutdownAsync();
