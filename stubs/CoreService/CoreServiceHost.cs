// Part of the stand-in for the bank's core web service.
using CoreService.Endpoints;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace CoreService;

public sealed class CoreServiceHost : IDisposable, IAsyncDisposable
{
    // Each answer waits this long, as a phone network would, so the app's requests overlap as they do on a phone.
    private static readonly TimeSpan Latency = TimeSpan.FromMilliseconds(50);

    private readonly WebApplication app;

    private CoreServiceHost(WebApplication app, CoreState state, string baseUrl)
    {
        this.app = app;
        State = state;
        BaseUrl = baseUrl;
    }

    public string BaseUrl { get; }

    public CoreState State { get; }

    public static string SeedPath
    {
        get
        {
            var besideAssembly = Path.Combine(Path.GetDirectoryName(typeof(CoreServiceHost).Assembly.Location) ?? "", "seed.json");
            return File.Exists(besideAssembly) ? besideAssembly : Path.Combine(AppContext.BaseDirectory, "seed.json");
        }
    }

    public static CoreServiceHost Start(string url = "http://127.0.0.1:0")
    {
        return StartAsync(url).GetAwaiter().GetResult();
    }

    public static async Task<CoreServiceHost> StartAsync(string url = "http://127.0.0.1:0")
    {
        var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        var state = CoreState.Load(SeedPath);
        var router = BuildRouter();
        app.Run(async context =>
        {
            await Task.Delay(Latency);
            await router.Handle(context, state);
        });
        await app.StartAsync();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        state.BaseUrl = address.TrimEnd('/') + "/";
        return new CoreServiceHost(app, state, state.BaseUrl);
    }

    public static Router BuildRouter()
    {
        var router = new Router();
        SecurityEndpoints.Map(router);
        ApplicationEndpoints.Map(router);
        BaseEndpoints.Map(router);
        CustomerEndpoints.Map(router);
        SavingsEndpoints.Map(router);
        GiftCardEndpoints.Map(router);
        LoanEndpoints.Map(router);
        LoanaEndpoints.Map(router);
        DeductionEndpoints.Map(router);
        DividendEndpoints.Map(router);
        TicketEndpoints.Map(router);
        B2BEndpoints.Map(router);
        ServicePaymentEndpoints.Map(router);
        SurveyEndpoints.Map(router);
        VotingEndpoints.Map(router);
        AgendaEndpoints.Map(router);
        PersonEndpoints.Map(router);
        ContentEndpoints.Map(router);
        FeeEndpoints.Map(router);
        return router;
    }

    public Task WaitForShutdownAsync()
    {
        return app.WaitForShutdownAsync();
    }

    public void Dispose()
    {
        DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    public async ValueTask DisposeAsync()
    {
        await app.StopAsync();
        await app.DisposeAsync();
    }
}
