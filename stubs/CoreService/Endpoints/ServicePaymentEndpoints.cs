// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class ServicePaymentEndpoints
{
    private const string Recharge = "TELEDOLAR_RECHARGE";

    public static void Map(Router router)
    {
        router.Post("PublicServicePayment/GetServicePaymentDefinitions", c => Response(c, new JObject { ["Services"] = c.Catalog("ServiceDefinitions"), ["Favorites"] = c.Mine("ServiceFavorites") }));
        router.Post("PublicServicePayment/GetServicePaymentAdditionalData", AdditionalData);
        router.Post("PublicServicePayment/GetPendingVouchers", PendingVouchers);
        router.Post("PublicServicePayment/CalculateLoanPayment", CalculateLoan);
        router.Post("PublicServicePayment/ProcessPayment", ProcessPayment);
    }

    private static JObject Response(Call c, JObject fields)
    {
        var response = new JObject
        {
            ["Categories"] = new JArray(),
            ["Services"] = new JArray(),
            ["LookupKeys"] = new JArray(),
            ["CurrencyDenomitations"] = new JArray(),
            ["Favorites"] = new JArray(),
            ["AutomaticCharges"] = new JArray(),
        };
        response.Merge(fields);
        return response;
    }

    private static JObject Definition(Call c)
    {
        return CoreState.Find(c.Catalog("ServiceDefinitions"), "ESRV_ServicePaymentDefinition_Id", c.Int("ESRV_ServicePaymentDefinition_Id"))
            ?? throw new CoreFault("El servicio indicado no existe.");
    }

    private static object AdditionalData(Call c)
    {
        var definition = Definition(c);
        return Response(c, new JObject { ["LookupKeys"] = definition["LookupKeys"], ["CurrencyDenomitations"] = definition["Denominations"] });
    }

    private static object PendingVouchers(Call c)
    {
        var definition = Definition(c);
        var value = (c.Str("LookupValue") ?? "").Trim();
        if (value.Length == 0)
        {
            throw new CoreFault($"Indique el {definition["LookupKeys"][0]["ServicePaymentDefinitionLookupKey_CustomerLabel"].ToString().ToLowerInvariant()}.");
        }
        var known = c.Catalog("PendingVouchers").Where(v => (int)v["ESRV_ServicePaymentDefinition_Id"] == (int)definition["ESRV_ServicePaymentDefinition_Id"] && (string)v["LookupValue"] == value).ToList();
        if (known.Count == 0)
        {
            throw new CoreFault($"El servicio {value} no existe en {definition["ESRV_ServicePaymentCompany_Name"]}.");
        }
        var pending = new JArray(known.Where(v => !(bool)v["Paid"]));
        if (pending.Count == 0)
        {
            throw new CoreFault($"El servicio {value} no tiene recibos pendientes.");
        }
        return Response(c, new JObject { ["Vouchers"] = new JObject { ["ESRV_BNCR_PendingVoucherResponseItemList"] = pending, ["ESRV_ALTETEC_PendingVoucherResponseItemList"] = pending } });
    }

    private static JObject Financing(Call c, decimal amount)
    {
        var type = LoanEndpoints.LoanType(c, (int)c.State.Data["ServiceFinancingLoanTypeId"]);
        var factor = (double)c.State.Data["Periodicity"]["Periodicity_MonthlyFactor"];
        var charges = new JArray(type["AutomaticCharges"].Select(f =>
        {
            var copy = (JObject)f.DeepClone();
            copy["Amount"] = (string)f["LoanTypeAutomaticCharges_PercentageorAmount"] == "P" ? Math.Round(amount * (decimal)f["LoanTypeAutomaticCharges_Amount"] / 100m, 2) : (decimal)f["LoanTypeAutomaticCharges_Amount"];
            return copy;
        }));
        var totalCharges = charges.Sum(f => (decimal)f["Amount"]);
        var available = LoanaEndpoints.Availability(c, type);
        if (amount <= 0)
        {
            throw new CoreFault("Indique el monto a pagar.", "Monto inválido");
        }
        if (amount + totalCharges > available)
        {
            throw new CoreFault($"El pago supera su disponibilidad de crédito de {SavingsEndpoints.Amount(available)}.", "Monto excede la disponibilidad");
        }
        var maxPeriods = (decimal)((double)type["MaximumTerm"] * factor);
        var periods = c.Dec("LoanTermPeriodicity") > 0 ? c.Dec("LoanTermPeriodicity") : maxPeriods;
        if (periods > maxPeriods)
        {
            throw new CoreFault($"El plazo máximo es de {maxPeriods} cuotas.", "Plazo excede el máximo");
        }
        var monthly = LoanEndpoints.Annuity(amount + totalCharges, (double)type["InterestRate"], (double)periods / factor);
        return new JObject
        {
            ["LOAN_LoanType_Id"] = type["LOAN_LoanType_Id"],
            ["LOANTypeName"] = type["LoanType_Name"],
            ["LoanMaximumAvailableAmount"] = available,
            ["LoanMaxTermPeriodicity"] = maxPeriods,
            ["LoanPaymentPeriodicity"] = LoanEndpoints.Annuity(amount + totalCharges, (double)type["InterestRate"], (double)periods, factor),
            ["Periods"] = periods,
            ["TotalCharges"] = totalCharges,
            ["LoanTermPeriodicity"] = c.State.Data["Periodicity"]["Periodicity_Name"],
            ["AutomaticCharges"] = charges,
            ["LoanMonthlyPayment"] = new JObject
            {
                ["MonthlyPayment"] = monthly,
                ["MonthlyPaymentFlat"] = monthly,
                ["MonthlyPaymentAdditionalFeeAmount"] = 0m,
                ["LOAN_LoanOperationAdditionalAmortizationAmount"] = 0m,
                ["MonthlyFees"] = new JArray(),
            },
        };
    }

    private static object CalculateLoan(Call c)
    {
        var financing = Financing(c, c.Dec("TransactionAmount"));
        financing.Remove("Periods");
        return Response(c, financing);
    }

    private static object ProcessPayment(Call c)
    {
        var definition = Definition(c);
        var alias = (string)definition["ProgrammingAlias"];
        var amount = c.Dec("TransactionAmount");
        var value = (c.Str("LookupValue") ?? "").Trim();
        var vouchers = new List<JToken>();
        if (alias == Recharge)
        {
            if (value.Length < 8)
            {
                throw new CoreFault("Indique un número de teléfono válido.");
            }
            if (!definition["Denominations"].Any(d => (decimal)d["ServicePaymentDefinitionCurrencyDenomination_Amount"] == amount))
            {
                throw new CoreFault("Seleccione uno de los montos de recarga.");
            }
        }
        else
        {
            var ids = (c.Get("ESRV_BNCR_PendingVoucherResponseItemPaymentList") as JArray ?? new JArray()).Select(i => (long)i).ToList();
            vouchers = c.Catalog("PendingVouchers").Where(v => ids.Contains((long)v["ESRV_BNCR_PendingVoucherResponseItem_Id"]) && (int)v["ESRV_ServicePaymentDefinition_Id"] == (int)definition["ESRV_ServicePaymentDefinition_Id"]).ToList();
            if (vouchers.Count == 0 || vouchers.Count != ids.Count)
            {
                throw new CoreFault("Seleccione un recibo pendiente de este servicio.");
            }
            if (vouchers.Any(v => (bool)v["Paid"]))
            {
                throw new CoreFault("El recibo ya fue pagado.");
            }
            if (vouchers.Sum(v => (decimal)v["BNCR_PendingVoucherResponseItem_TotalAmount"]) != amount)
            {
                throw new CoreFault("El monto no coincide con el total del recibo pendiente.");
            }
            value = (string)vouchers[0]["LookupValue"];
        }
        var service = $"{definition["ServicePaymentDefinition_Name"]} {definition["ESRV_ServicePaymentCompany_Name"]} {value}";
        string source;
        if (c.Long("SAV_SavingsAccount_Id") > 0)
        {
            var account = SavingsEndpoints.Account(c, c.Long("SAV_SavingsAccount_Id"));
            if (amount > SavingsEndpoints.Available(account))
            {
                throw new CoreFault($"Fondos insuficientes en la cuenta {account["SavingsAccount_Number"]}.");
            }
            SavingsEndpoints.Move(c, account, -amount, 0m, $"Pago de {service}");
            source = $"Cuenta de ahorro {account["SavingsAccount_Number"]}";
        }
        else if (c.IntOrNull("LOAN_LoanType_Id") > 0)
        {
            var financing = Financing(c, amount);
            var type = LoanEndpoints.LoanType(c, (int)financing["LOAN_LoanType_Id"]);
            var months = (double)financing["Periods"] / (double)c.State.Data["Periodicity"]["Periodicity_MonthlyFactor"];
            var loan = LoanEndpoints.AddLoan(c, type, amount + (decimal)financing["TotalCharges"], months, (decimal)financing["LoanMonthlyPayment"]["MonthlyPayment"], $"Pago de {definition["ServicePaymentDefinition_Name"]}");
            source = $"Crédito {loan["LoanOperation_AppId"]}";
        }
        else
        {
            throw new CoreFault("Seleccione la cuenta de ahorro o el crédito con que paga.");
        }
        foreach (var voucher in vouchers)
        {
            voucher["Paid"] = true;
        }
        var favorites = c.Mine("ServiceFavorites");
        var favoriteAlias = c.Str("ServicePaymentRecurringByCustomer_Alias");
        if (c.Bool("Favorite") && !string.IsNullOrWhiteSpace(favoriteAlias)
            && !favorites.Any(f => (int)f["ESRV_ServicePaymentDefinition_Id_Id"] == (int)definition["ESRV_ServicePaymentDefinition_Id"] && (string)f["ServicePaymentRecurringByCustomer_LookupValue"] == value))
        {
            favorites.Add(new JObject
            {
                ["ESRV_ServicePaymentDefinition_Id_Id"] = definition["ESRV_ServicePaymentDefinition_Id"],
                ["ESRV_ServicePaymentDefinitionLookupKey_Id"] = definition["LookupKeys"][0]["ESRV_ServicePaymentDefinitionLookupKey_Id"],
                ["ServicePaymentRecurringByCustomer_LookupValue"] = value,
                ["ServicePaymentRecurringByCustomer_Alias"] = favoriteAlias.Trim(),
                ["ServicePaymentProcessingEntity_ProgrammingAlias"] = alias,
                ["ServicePaymentCompany_Name"] = definition["ESRV_ServicePaymentCompany_Name"],
                ["ServicePaymentDefinition_Name"] = definition["ServicePaymentDefinition_Name"],
                ["LookupKey_CustomerLabel"] = definition["LookupKeys"][0]["ServicePaymentDefinitionLookupKey_CustomerLabel"],
                ["Selected"] = false,
            });
        }
        var payments = c.Mine("ServicePayments");
        var invoice = $"FAC-{c.CustomerId}-{payments.Count + 1:D4}";
        payments.Add(new JObject { ["InvoiceNumber"] = invoice, ["Service"] = service, ["Amount"] = amount, ["Source"] = source, ["Date"] = c.Now });
        c.AddFeed("Pago de servicio", $"{service} por {SavingsEndpoints.Amount(amount)}");
        c.Message = $"Pago realizado: {service} por {SavingsEndpoints.Amount(amount)}.";
        var receipt = string.Join("\n", "COOPEANA - Comprobante de pago", $"Factura: {invoice}", $"Fecha: {c.Now:dd/MM/yyyy HH:mm}", $"Servicio: {service}", $"Monto: {SavingsEndpoints.Amount(amount)}", $"Pagado con: {source}");
        return Response(c, new JObject { ["CashVoucher"] = receipt, ["InvoiceNumber"] = invoice });
    }
}
