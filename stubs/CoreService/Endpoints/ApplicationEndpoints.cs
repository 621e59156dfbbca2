// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class ApplicationEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Application/AppData", AppRecord, true);
        router.Post("Application/SearchGenericApp", SearchGenericApp, true);
        router.Post("Application/CheckOnlineStatus", c => c.State.Data["App"]["OnlineStatus"], true);
        router.Get("api/Values", (s, _) => s.Data["CurrencyExchange"]);
        router.Post("News/GetNews", c => new { News = ActiveNews(c).OrderBy(n => (int)n["ERPClientApplicationNews_Order"]) }, true);
        router.Post("News/GetCarouselNews", c => new { News = ActiveNews(c).Where(n => (int)n["ERPClientApplicationNews_ShowInCarrousel"] == 1).OrderBy(n => (int)n["ERPClientApplicationNews_Order"]) }, true);
        router.Post("News/GetNewsDetail", NewsDetail, true);
        router.Post("BusinessNews/GetBusinessNews", c => new { DataBusinessNews = ActiveBusinessNews(c).OrderBy(n => (int)n["CustomerNews_Order"]) });
        router.Post("BusinessNews/GetBusinessNewsDetail", BusinessNewsDetail);
        router.Get("api/News/GetCarouselNewsImage", (s, a) => Images.Png(Arg(a, 1), 320, 160));
        router.Get("api/News/GetDetailCarouselNewsImage", (s, a) => Images.Png(Arg(a, 1), 320, 160));
        router.Get("api/BusinessNews/GetDetailBusinessNewsImage", (s, a) => Images.Png(Arg(a, 1) + 50, 320, 160));
        router.Get("App_Themes/Gartelin/img/AppLogo.png", (s, a) => Images.Png(1, 128, 128));
    }

    public static int Arg(string[] args, int index)
    {
        return args.Length > index && int.TryParse(args[index], out var value) ? value : 0;
    }

    private static object AppRecord(Call c)
    {
        var app = (JObject)c.State.Data["App"].DeepClone();
        app["AppInfo"]["ServerApplicationInfo_eBankURL"] = c.State.BaseUrl;
        app["AppVersionInfo"]["ServerApplicationVersion_RestApiURL"] = c.State.BaseUrl;
        return new { AppInfo = app["AppInfo"], AppVersionInfo = app["AppVersionInfo"] };
    }

    private static object SearchGenericApp(Call c)
    {
        var name = (c.Str("AppName") ?? "").Trim();
        if (!string.Equals(name, (string)c.State.Data["App"]["AppInfo"]["ServerApplicationInfo_AppName"], StringComparison.OrdinalIgnoreCase))
        {
            throw new CoreFault($"No se encontró la compañía \"{name}\".");
        }
        return AppRecord(c);
    }

    private static IEnumerable<JObject> ActiveNews(Call c)
    {
        return c.Catalog("News").OfType<JObject>().Where(n => (DateTime)n["ERPClientApplicationNews_From"] <= c.Today && (DateTime)n["ERPClientApplicationNews_To"] >= c.Today);
    }

    private static IEnumerable<JObject> ActiveBusinessNews(Call c)
    {
        return c.Catalog("BusinessNews").OfType<JObject>().Where(n => (DateTime)n["CustomerNews_From"] <= c.Today && (DateTime)n["CustomerNews_To"] >= c.Today);
    }

    private static object NewsDetail(Call c)
    {
        var item = CoreState.Find(c.Catalog("News"), "APP_ERPApplicationNews_Id", c.Int("News_Id")) ?? throw new CoreFault("La noticia no existe.");
        return new { News = new[] { item } };
    }

    private static object BusinessNewsDetail(Call c)
    {
        var item = CoreState.Find(c.Catalog("BusinessNews"), "B2BS_CustomerNews_Id", c.Int("News_Id")) ?? throw new CoreFault("La noticia no existe.");
        return new { DataBusinessNews = new[] { item } };
    }
}
