// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class BaseEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Base/GetMenuCategoriesAvailable", c => new { Categories = c.Catalog("MenuCategories") });
        router.Post("Base/GetMenuCategoryItems", MenuCategoryItems);
        router.Post("Base/GetDataPaymentMode", c => new { PaymentModeList = c.Catalog("PaymentModes").Where(m => string.Equals((string)m["Operation"], c.Str("Operation"), StringComparison.OrdinalIgnoreCase)) });
        router.Post("Base/GetCustomerBankingAccounts", c => new { BankingAccountList = c.Mine("BankingAccounts").Where(a => c.Int("DATA_CurrencyType_Id") == 0 || (int)a["DATA_CurrencyType_Id"] == c.Int("DATA_CurrencyType_Id")) });
    }

    private static object MenuCategoryItems(Call c)
    {
        var code = c.Str("Category");
        var category = c.Catalog("MenuSubCategories").OfType<JObject>().FirstOrDefault(m => string.Equals((string)m["ERP_MenuItem_MenuCategory"], code, StringComparison.OrdinalIgnoreCase))
            ?? throw new CoreFault($"La categoría de menú \"{code}\" no existe.");
        return new { Categories = new JArray(), Category = category };
    }
}
