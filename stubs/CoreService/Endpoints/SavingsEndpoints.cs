// Part of the stand-in for the bank's core web service.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class SavingsEndpoints
{
    private static readonly CultureInfo Money = CultureInfo.GetCultureInfo("es-CR");

    public static void Map(Router router)
    {
        router.Post("Savings/GetSavingsAccounts", c => new { Savings = c.Mine("SavingsAccounts") });
        router.Post("Savings/GetSavingsAccountHistory", History);
        router.Post("Savings/GetSavingsAccountType", c => new { ItemList = c.Catalog("SavingsAccountTypes") });
        router.Post("Savings/CreateSavingsAccount", Create);
        router.Post("Savings/UpdateSavingsAccount", Update);
        router.Post("Savings/CalculateSavingsAvailableAmount", Calculate);
        router.Post("Savings/CalculateSavingsWithdrawalPolicies", Calculate);
        router.Post("Savings/TransferSavingsAccountAmount", Transfer);
        router.Post("Savings/WithdrawalSavingsAccountAmount", Withdrawal);
    }

    public static JObject Account(Call c, long id)
    {
        return c.Own("SavingsAccounts", "SAV_SavingsAccount_Id", id, "La cuenta de ahorro no existe o no le pertenece.");
    }

    public static JObject TypeOf(Call c, JObject account)
    {
        return CoreState.Find(c.Catalog("SavingsAccountTypes"), "SAV_SavingsAccountType_Id", (int)account["SAV_SavingsAccountType_Id"]);
    }

    public static decimal Available(JObject account)
    {
        return (decimal)account["SavingsAccount_CapitalBalance"] - (decimal)account["SavingsAccount_HoldAmount"];
    }

    public static string Amount(decimal value)
    {
        return value.ToString("N2", Money);
    }

    public static void Move(Call c, JObject account, decimal capital, decimal interest, string transactionType)
    {
        var previousCapital = (decimal)account["SavingsAccount_CapitalBalance"];
        var previousInterest = (decimal)account["SavingsAccount_InterestBalance"];
        account["SavingsAccount_CapitalBalance"] = previousCapital + capital;
        account["SavingsAccount_InterestBalance"] = previousInterest + interest;
        account["SavingsAccount_AvailableBalance"] = Available(account);
        account["ShowInterestBalance"] = previousInterest + interest > 0;
        var history = c.Mine("SavingsHistory");
        history.Add(new JObject
        {
            ["SAV_SavingsAccount_Id"] = account["SAV_SavingsAccount_Id"],
            ["SAV_SavingsAccountTH_Id"] = CoreState.NextId(history, "SAV_SavingsAccountTH_Id"),
            ["SavingsAccountTH_TransactionDate"] = c.Now,
            ["TransactionType_Name"] = transactionType,
            ["SavingsAccountTH_CapitalAmount"] = capital,
            ["SavingsAccountTH_CapitalPreviousBalance"] = previousCapital,
            ["SavingsAccountTH_CapitalNewBalance"] = previousCapital + capital,
            ["SavingsAccountTH_InterestAmount"] = interest,
            ["SavingsAccountTH_InterestPreviousBalance"] = previousInterest,
            ["SavingsAccountTH_InterestNewBalance"] = previousInterest + interest,
        });
    }

    private static object History(Call c)
    {
        var account = Account(c, c.Int("SAV_SavingAccount_Id"));
        return new
        {
            SavingHistory = c.Mine("SavingsHistory")
                .Where(h => (int)h["SAV_SavingsAccount_Id"] == (int)account["SAV_SavingsAccount_Id"])
                .OrderByDescending(h => (DateTime)h["SavingsAccountTH_TransactionDate"]).ThenByDescending(h => (int)h["SAV_SavingsAccountTH_Id"]),
        };
    }

    private static void CheckMonthlyAmount(JObject type, decimal amount)
    {
        var minimum = (decimal)type["SavingsOnlineServiceDefinition_MonthlyAmountMinimum"];
        var maximum = (decimal)type["SavingsOnlineServiceDefinition_MonthlyAmountMaximum"];
        if (amount < minimum || amount > maximum)
        {
            throw new CoreFault($"El monto mensual debe estar entre {Amount(minimum)} y {Amount(maximum)}.");
        }
    }

    private static object Create(Call c)
    {
        var type = CoreState.Find(c.Catalog("SavingsAccountTypes"), "SAV_SavingsAccountType_Id", c.Int("SAV_SavingsAccountType_Id"));
        if (type == null || (int)type["SavingsOnlineServiceDefinition_AllowAccountOpening"] != 1 || (int)type["SavingsAccountType_Active"] != 1)
        {
            throw new CoreFault("Ese tipo de ahorro no se puede abrir en línea.");
        }
        var name = c.Str("SavingsAccount_Name");
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new CoreFault("Indique un nombre para el plan de ahorro.");
        }
        CheckMonthlyAmount(type, c.Dec("SavingsAccountCollect_MonthlyAmount"));
        var accounts = c.Mine("SavingsAccounts");
        var id = Math.Max(CoreState.NextId(accounts, "SAV_SavingsAccount_Id"), 1);
        var number = $"AH-{c.CustomerId}-{id:D2}";
        var policy = type["WithdrawalPolicy"];
        accounts.Add(new JObject
        {
            ["SAV_SavingsAccount_Id"] = id,
            ["SAV_SavingsAccountType_Id"] = type["SAV_SavingsAccountType_Id"],
            ["SavingsAccount_Number"] = number,
            ["SavingsAccount_Name"] = name.Trim(),
            ["SavingsAccountType_Name"] = type["SavingsAccountType_Name"],
            ["SavingsAccount_CapitalBalance"] = 0m,
            ["SavingsAccount_InterestBalance"] = 0m,
            ["SavingsAccount_HoldAmount"] = 0m,
            ["SavingsAccount_AvailableBalance"] = 0m,
            ["SavingsAccountCollect_MonthlyAmount"] = c.Dec("SavingsAccountCollect_MonthlyAmount"),
            ["SavingsAccountCollect_PercentageorAmount"] = c.Str("SavingsAccountCollect_PercentageorAmount") ?? "M",
            ["PercentageorAmountTitle"] = "Monto mensual",
            ["ShowInterestBalance"] = false,
            ["SavingsAccountTypeInterestInfo_AccumulationMode"] = "IND",
            ["SAV_SavingsAccountTypeWithdrawalPolicy_AnticipatedWDChargeMethod"] = policy["ChargeMethod"],
            ["SavingsAccountTypeWithdrawalPolicy_BeforeDate"] = policy["BeforeDate"],
            ["SavingsOnlineServiceDefinition_AllowSinpePaymentMode"] = 1,
            ["Currency_Code"] = (int?)type["DATA_CurrencyType_Id"] == 2 ? "USD" : "CRC",
            ["SavingsAccount_OpenDate"] = c.Today,
        });
        c.AddFeed("Apertura de ahorro", $"{type["SavingsAccountType_Name"]} {number}");
        c.Message = $"Se abrió el plan de ahorro {number}.";
        return new
        {
            SAV_SavingsAccount_Id = id,
            SAV_SavingsAccountType_Id = (int)type["SAV_SavingsAccountType_Id"],
            CUST_Customer_Id = c.CustomerId,
            SavingsAccount_Number = number,
            SavingsAccount_Name = name.Trim(),
            SavingsAccount_OpenDate = c.Today,
            SavingsAccountType_Name = (string)type["SavingsAccountType_Name"],
            Balance = 0m,
        };
    }

    private static object Update(Call c)
    {
        var account = Account(c, c.Int("SAV_SavingsAccount_Id"));
        var type = TypeOf(c, account);
        if ((int)type["SavingsOnlineServiceDefinition_AllowMonthlyAmountChange"] != 1)
        {
            throw new CoreFault("Este tipo de ahorro no permite cambiar el monto mensual.");
        }
        CheckMonthlyAmount(type, c.Dec("SavingsAccountCollect_MonthlyAmount"));
        if (!string.IsNullOrWhiteSpace(c.Str("SavingsAccount_Name")))
        {
            account["SavingsAccount_Name"] = c.Str("SavingsAccount_Name").Trim();
        }
        account["SavingsAccountCollect_MonthlyAmount"] = c.Dec("SavingsAccountCollect_MonthlyAmount");
        c.AddFeed("Cambio de plan de ahorro", $"{account["SavingsAccount_Number"]}: {Amount(c.Dec("SavingsAccountCollect_MonthlyAmount"))} mensuales");
        c.Message = $"El plan {account["SavingsAccount_Number"]} quedó en {Amount(c.Dec("SavingsAccountCollect_MonthlyAmount"))} mensuales.";
        return null;
    }

    public static decimal Fee(Call c, JObject account, decimal capital)
    {
        var policy = TypeOf(c, account)["WithdrawalPolicy"];
        return c.Today < (DateTime)policy["BeforeDate"] ? Math.Round(capital * (decimal)policy["FeePercentage"] / 100m, 2) : 0m;
    }

    private static object Calculate(Call c)
    {
        var account = Account(c, c.Int("SAV_SavingsAccount_Id"));
        var capital = c.Dec("CapitalToRefund");
        var interest = c.Dec("InterestToRefund");
        if (capital < 0 || interest < 0 || capital + interest == 0)
        {
            throw new CoreFault("Indique un monto mayor a cero.");
        }
        var fee = Fee(c, account, capital);
        return new
        {
            // No tax rule in the contract (core-service.md §2): the tax is 0 and the net is the amount less the fee.
            SavingsAccountInfo = new { TELEDOLAR_SinpeCalculations = new { CompanySinpeFeeAmount = 0m, TeledolarSinpeFeeAmount = 0m, Transaction = (object)null }, SavingsAccount_TotalAmountTax = 0m, TotalAmountToRefund = capital + interest - fee },
            InterestCalculationList = new JArray(),
            CapitalBalance = Available(account),
            InterestBalance = (decimal)account["SavingsAccount_InterestBalance"],
            CapitalHoldAmount = (decimal)account["SavingsAccount_HoldAmount"],
            NewSavingsAccount_CapitalBalanceP = (decimal)account["SavingsAccount_CapitalBalance"] - capital - fee,
            NewSavingsAccount_InterestBalanceP = (decimal)account["SavingsAccount_InterestBalance"] - interest,
            FeeAmount = fee,
        };
    }

    private static void CheckFunds(JObject account, decimal capital, decimal interest, decimal fee)
    {
        if (capital < 0 || interest < 0 || capital + interest == 0)
        {
            throw new CoreFault("Indique un monto mayor a cero.");
        }
        if (capital + fee > Available(account) || interest > (decimal)account["SavingsAccount_InterestBalance"])
        {
            throw new CoreFault($"Fondos insuficientes en la cuenta {account["SavingsAccount_Number"]}.");
        }
    }

    private static object Transfer(Call c)
    {
        var from = Account(c, c.Int("FromSAV_SavingsAccount_Id"));
        var to = Account(c, c.Int("ToSAV_SavingsAccount_Id"));
        if (from == to)
        {
            throw new CoreFault("La cuenta de origen y la de destino deben ser distintas.");
        }
        if ((int)TypeOf(c, from)["SavingsOnlineServiceDefinition_AllowTransferFundsToAnotherAccount"] != 1)
        {
            throw new CoreFault($"La cuenta {from["SavingsAccount_Number"]} no permite transferir fondos.");
        }
        if ((int)TypeOf(c, to)["SavingsOnlineServiceDefinition_AllowReceiveFundsFromAnotherAccount"] != 1)
        {
            throw new CoreFault($"La cuenta {to["SavingsAccount_Number"]} no puede recibir fondos.");
        }
        var capital = c.Dec("CapitalAmount");
        var interest = c.Dec("InterestAmount");
        var fee = Math.Max(c.Dec("CommisionAmount"), 0m);
        CheckFunds(from, capital, interest, fee);
        Move(c, from, -capital - fee, -interest, "Transferencia enviada");
        Move(c, to, capital + interest, 0m, "Transferencia recibida");
        c.AddFeed("Transferencia entre cuentas", $"{Amount(capital + interest)} de {from["SavingsAccount_Number"]} a {to["SavingsAccount_Number"]}");
        c.Message = $"Transferencia realizada: {Amount(capital + interest)} de {from["SavingsAccount_Number"]} a {to["SavingsAccount_Number"]}.";
        return null;
    }

    public static JObject PaymentMode(Call c, string operation, int? id, long? bankAccountId)
    {
        var mode = c.Catalog("PaymentModes").OfType<JObject>().FirstOrDefault(m => (string)m["Operation"] == operation && (int?)m["DATA_PaymentMode_Id"] == id)
            ?? throw new CoreFault("Seleccione una forma de pago válida.");
        var shortName = (string)mode["PaymentMode_ShortName"];
        if ((shortName == "TRF" || shortName == "TTR") && CoreState.Find(c.Mine("BankingAccounts"), "PERS_BankingAccount_ID", bankAccountId ?? 0) == null)
        {
            throw new CoreFault("Seleccione una cuenta bancaria suya para la transferencia.");
        }
        return mode;
    }

    private static object Withdrawal(Call c)
    {
        var account = Account(c, (int?)c.Get("FromSAV_SavingsAccount")?["SAV_SavingsAccount_Id"] ?? 0);
        var type = TypeOf(c, account);
        var capital = c.Dec("CapitalAmount");
        var interest = c.Dec("InterestAmount");
        if ((int)type["SavingsOnlineServiceDefinition_AllowWithdrawalRequest"] != 1)
        {
            throw new CoreFault($"La cuenta {account["SavingsAccount_Number"]} no permite retiros en línea.");
        }
        if (interest > 0 && (int)type["SavingsOnlineServiceDefinition_AllowInterestWithdrawalRequest"] != 1)
        {
            throw new CoreFault("Esta cuenta no permite retirar intereses.");
        }
        if (!c.Bool("IsTermConditionChecked"))
        {
            throw new CoreFault("Debe aceptar los términos y condiciones del retiro.");
        }
        var mode = PaymentMode(c, "REFUND", c.IntOrNull("DATA_PaymentMode_Id"), c.Long("PERS_BankingAccount_ID"));
        var fee = Fee(c, account, capital);
        CheckFunds(account, capital, interest, fee);
        Move(c, account, -capital - fee, -interest, "Retiro de ahorro");
        c.Mine("Withdrawals").Add(new JObject
        {
            ["SAV_SavingsAccount_Id"] = account["SAV_SavingsAccount_Id"],
            ["Amount"] = capital + interest,
            ["FeeAmount"] = fee,
            ["DATA_PaymentMode_Id"] = mode["DATA_PaymentMode_Id"],
            ["PERS_BankingAccount_ID"] = c.Long("PERS_BankingAccount_ID"),
            ["Observations"] = c.Str("Observations"),
            ["Date"] = c.Now,
        });
        c.AddFeed("Retiro de ahorro", $"{Amount(capital + interest)} de {account["SavingsAccount_Number"]} por {mode["PaymentMode_Name"]}");
        c.Message = $"Retiro registrado: {Amount(capital + interest)} por {mode["PaymentMode_Name"]}. Nuevo saldo {Amount((decimal)account["SavingsAccount_CapitalBalance"])}.";
        return new { NewBalance = (decimal)account["SavingsAccount_CapitalBalance"] };
    }
}
