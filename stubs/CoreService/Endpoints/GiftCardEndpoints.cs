// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class GiftCardEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Savings/GetCustomerGiftCards", c => new { GiftCards = c.Catalog("GiftCards").Where(g => Owned(c, g) && (string)g["GiftCard_Status"] == (c.Str("Status") ?? "DIS")) });
        router.Post("Savings/SearchGiftCard", c => new { GiftCard = Usable(c), GiftCards = new JArray() });
        router.Post("Savings/GiftCardRedeem", Redeem);
        router.Get("api/Savings/GetGiftCardArt", (s, a) => Images.Png(ApplicationEndpoints.Arg(a, 1) + 10, 300, 180));
    }

    private static bool Owned(Call c, JToken card)
    {
        return (int?)card["PERS_Entity_Id"] == (int)c.Customer["Person"]["PERS_Entity_ID"];
    }

    private static JObject Usable(Call c)
    {
        var code = (c.Str("GiftCardNumber") ?? "").Trim();
        var card = c.Catalog("GiftCards").OfType<JObject>().FirstOrDefault(g => string.Equals((string)g["GiftCard_QR"], code, StringComparison.OrdinalIgnoreCase) || (string)g["GiftCard_Number"] == code)
            ?? throw new CoreFault("La tarjeta de regalo no existe.");
        if ((string)card["GiftCard_Status"] != "DIS")
        {
            throw new CoreFault("La tarjeta de regalo ya fue canjeada.");
        }
        if (card["PERS_Entity_Id"] != null && card["PERS_Entity_Id"].Type != JTokenType.Null && !Owned(c, card))
        {
            throw new CoreFault("La tarjeta de regalo pertenece a otro asociado.");
        }
        return card;
    }

    private static object Redeem(Call c)
    {
        var card = Usable(c);
        var value = (decimal)card["GiftCard_Value"];
        var newBalance = 0m;
        if (c.Int("WithdrawalProcessing") == 0)
        {
            var account = SavingsEndpoints.Account(c, (int)c.Customer["GiftCardSavingsAccountId"]);
            SavingsEndpoints.Move(c, account, value, 0m, "Canje de tarjeta de regalo");
            newBalance = (decimal)account["SavingsAccount_CapitalBalance"];
            c.Message = $"Se acreditaron {SavingsEndpoints.Amount(value)} a la cuenta {account["SavingsAccount_Number"]}.";
        }
        else
        {
            if ((string)card["GiftCard_RedeemMode"] == "SAV")
            {
                throw new CoreFault("Esta tarjeta solo se puede acreditar a su cuenta de ahorro.");
            }
            var mode = SavingsEndpoints.PaymentMode(c, "REFUND", c.IntOrNull("DATA_PaymentMode_Id"), c.Long("PERS_BankingAccount_ID"));
            c.Mine("Withdrawals").Add(new JObject
            {
                ["GIFTC_GiftCard_Id"] = card["GIFTC_GiftCard_Id"],
                ["Amount"] = value,
                ["DATA_PaymentMode_Id"] = mode["DATA_PaymentMode_Id"],
                ["PERS_BankingAccount_ID"] = c.Long("PERS_BankingAccount_ID"),
                ["Observations"] = c.Str("Observations"),
                ["Date"] = c.Now,
            });
            c.Message = $"Se giraron {SavingsEndpoints.Amount(value)} por {mode["PaymentMode_Name"]}.";
        }
        card["GiftCard_Status"] = "RED";
        card["GiftCard_RedeemDate"] = c.Now;
        card["PERS_Entity_Id"] = c.Customer["Person"]["PERS_Entity_ID"];
        c.AddFeed("Canje de tarjeta de regalo", $"{card["GiftCardType_Name"]} por {SavingsEndpoints.Amount(value)}");
        return new { TransactionNumber = $"GC-{card["GiftCard_Number"]}-{c.Now:HHmmss}", NewBalance = newBalance };
    }
}
