// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class LoanaEndpoints
{
    private static readonly string[] Internal = { "Status", "RefundLoanIds", "PaymentModeSaved", "AdditionalInfo", "DEDU_Periodicity_Id" };

    public static void Map(Router router)
    {
        router.Post("Loana/GetLoanaAvailableAmount", Available);
        router.Post("Loana/CreateLoanaApplication", Create);
        router.Post("Loana/UpdateLoanaRefund", UpdateRefund);
        router.Post("Loana/CalculateLoanTerm", CalculateTerm);
        router.Post("Loana/EvaluateLoanApplicationCreditRules", Evaluate);
        router.Post("Loana/SaveLoanApplicationPaymentMode", SavePaymentMode);
        router.Post("Loana/ApproveLoanApplication", Approve);
    }

    private static double Factor(Call c)
    {
        return (double)c.State.Data["Periodicity"]["Periodicity_MonthlyFactor"];
    }

    private static double MaximumTerm(Call c, JObject type)
    {
        return (double)type["MaximumTerm"] * Factor(c);
    }

    public static decimal Availability(Call c, JObject type)
    {
        var savings = c.Mine("SavingsAccounts").Where(a => (string)a["Currency_Code"] != "USD").Sum(a => (decimal)a["SavingsAccount_CapitalBalance"]);
        var owed = c.Mine("Loans").Where(l => (string)l["Status"] == "ACT" && (int)l["LOAN_LoanType_Id"] == (int)type["LOAN_LoanType_Id"]).Sum(l => (decimal)l["LoanOperation_Balance"]);
        return Math.Max(0m, Math.Round((decimal)type["AvailabilityFactor"] * savings - owed, 2));
    }

    private static IEnumerable<JObject> OnlineTypes(Call c)
    {
        return c.Catalog("LoanTypes").OfType<JObject>().Where(t => (int)t["OnlineService"]["LoanTypeOnlineServiceDefinition_AllowOnlineLoanApplication"] == 1);
    }

    private static object Available(Call c)
    {
        return new
        {
            LoanaAvailableAmounts = OnlineTypes(c).Select(t => new
            {
                LOAN_LoanType_Id = (int)t["LOAN_LoanType_Id"],
                LoanType_Name = (string)t["LoanType_Name"],
                AmountAvailable = Availability(c, t),
                DefAvailability_MaximumTerm = MaximumTerm(c, t),
                OrdinaryInterestRate = (double)t["InterestRate"],
                LoanTypeOnlineServiceDefinition_AllowSinpePaymentMode = (int)t["OnlineService"]["LoanTypeOnlineServiceDefinition_AllowSinpePaymentMode"],
                PeriodicityName = (string)c.State.Data["Periodicity"]["Periodicity_Name"],
            }),
        };
    }

    private static JObject Application(Call c, long id)
    {
        return c.Own("LoanApplications", "LOANA_LoanApplication_Id", id, "La solicitud de crédito no existe.");
    }

    private static JObject Draft(Call c, long id)
    {
        var application = Application(c, id);
        if ((string)application["Status"] != "Draft")
        {
            throw new CoreFault("La solicitud de crédito ya fue enviada y no se puede modificar.");
        }
        return application;
    }

    private static IEnumerable<JObject> Refunds(Call c, JObject application)
    {
        return application["RefundLoanIds"].Select(id => CoreState.Find(c.Mine("Loans"), "LOAN_LoanOperation_Id", (long)id)).Where(l => l != null);
    }

    private static void Recompute(Call c, JObject application)
    {
        var type = LoanEndpoints.LoanType(c, (int)application["LOAN_LoanType_Id"]);
        var principal = (decimal)application["LoanApplication_RequestAmount"];
        var months = (double)application["LoanApplication_MonthlyTerm"];
        var rate = (double)application["LoanApplication_AnnualnterestRate"];
        var fees = type["AutomaticCharges"].Sum(f => (string)f["LoanTypeAutomaticCharges_PercentageorAmount"] == "P"
            ? Math.Round(principal * (decimal)f["LoanTypeAutomaticCharges_Amount"] / 100m, 2)
            : (decimal)f["LoanTypeAutomaticCharges_Amount"]);
        var refunds = Refunds(c, application).ToList();
        var liquidated = refunds.Sum(l => (decimal)l["LoanOperation_Balance"]);
        var previous = c.Mine("Loans").Where(l => (string)l["Status"] == "ACT").Sum(l => (decimal)l["LoanOperation_MonthlyPayment"]);
        var liquidatedMonthly = refunds.Sum(l => (decimal)l["LoanOperation_MonthlyPayment"]);
        var monthly = LoanEndpoints.Annuity(principal, rate, months);
        application["LoanApplication_MonthlyPayment"] = monthly;
        application["LoanApplication_LoanTermPeriodicity"] = months * Factor(c);
        application["LoanApplication_LoanPaymentPeriodicity"] = LoanEndpoints.Annuity(principal, rate, months * Factor(c), Factor(c));
        application["LoanApplication_LoanOperationPrincipalAmount"] = principal;
        application["LoanApplication_MaximumAvailableAmount"] = Availability(c, type);
        var info = (JObject)application["AdditionalInfo"];
        info["LoanApplicationAdditionalInfo_ApplicantAvailability"] = Availability(c, type);
        info["LoanApplicationAdditionalInfo_AdditionalFeesTotal"] = fees;
        info["LoanApplicationAdditionalInfo_LiquidatedLoanTotal"] = liquidated;
        info["LoanApplicationAdditionalInfo_AnticipatedInterestInterestAmount"] = 0m;
        info["LoanApplicationAdditionalInfo_DisbursementNetAmount"] = principal - fees - liquidated;
        info["LoanApplicationAdditionalInfo_PreviousMonthlyPaymentTotal"] = previous;
        info["LoanApplicationAdditionalInfo_LiquidatedLoanMonthlyPaymentTotal"] = liquidatedMonthly;
        info["LoanApplicationAdditionalInfo_NewMonthlyPaymentTotal"] = previous - liquidatedMonthly + monthly;
        info["TotalPreviousQuotas"] = previous;
        info["TotalPreviousRefundQuotas"] = liquidatedMonthly;
        info["TotalMonthlyPayment"] = previous - liquidatedMonthly + monthly;
    }

    private static JObject Public(JObject application)
    {
        var copy = (JObject)application.DeepClone();
        foreach (var name in Internal)
        {
            copy.Remove(name);
        }
        return copy;
    }

    private static JObject PaymentInformation(JObject loan)
    {
        return new JObject
        {
            ["LOAN_LoanOperation_Id"] = loan["LOAN_LoanOperation_Id"],
            ["LoanOperation_AppId"] = loan["LoanOperation_AppId"],
            ["LoanOperation_Principal"] = loan["LoanOperation_PrincipalAmount"],
            ["LoanPayment_CurrentBalance"] = loan["LoanOperation_Balance"],
            ["LoanPayment_MonthlyPayment"] = loan["LoanOperation_MonthlyPayment"],
            ["Loan_LoanType_Id"] = loan["LOAN_LoanType_Id"],
            ["Loan_LoanType_Name"] = loan["LoanType_Name"],
            ["LoanPayment_TotalAmount"] = loan["LoanOperation_Balance"],
            ["LoanPayment_AmortizacionAmount"] = loan["LoanOperation_Balance"],
            ["LoanPayment_OrdinaryInterestAmount"] = 0m,
            ["LoanPayment_LatePaymentInterestAmount"] = 0m,
            ["LoanPayment_AdditionalFeeAmount"] = 0m,
            ["LoanPayment_CurrentInterestRate"] = loan["LoanOperation_OrdinaryAnnualInterestRate"],
            ["LoanPayment_PaymentScheduleDate"] = loan["LoanOperation_NextPaymentDate"],
            ["IsChecked"] = false,
        };
    }

    private static object Create(Call c)
    {
        var type = OnlineTypes(c).FirstOrDefault(t => (int)t["LOAN_LoanType_Id"] == c.Int("LOAN_LoanType_Id"))
            ?? throw new CoreFault("Ese tipo de crédito no se puede solicitar en línea.");
        var principal = c.Dec("Principal");
        if (principal <= 0)
        {
            throw new CoreFault("No tiene disponibilidad para este tipo de crédito.");
        }
        if (principal > Availability(c, type))
        {
            throw new CoreFault($"El monto solicitado supera su disponibilidad de {SavingsEndpoints.Amount(Availability(c, type))}.");
        }
        var applications = c.Mine("LoanApplications");
        var id = Math.Max(CoreState.NextId(applications, "LOANA_LoanApplication_Id"), 5001);
        var application = new JObject
        {
            ["LOANA_LoanApplication_Id"] = id,
            ["CUST_Customer_Id"] = c.CustomerId,
            ["LOAN_LoanType_Id"] = type["LOAN_LoanType_Id"],
            ["LOAN_LoanType_Description"] = type["LoanType_Name"],
            ["LOANA_LoanApplicationAppId"] = $"SOL-{id}",
            ["LoanApplication_RequestAmount"] = principal,
            ["LoanApplication_MonthlyTerm"] = (double)type["MaximumTerm"],
            ["LoanApplication_AnnualnterestRate"] = (double)type["InterestRate"],
            ["LoanApplication_LatePaymentInterestRate"] = (double)type["LatePaymentInterestRate"],
            ["LoanApplication_ApplicationDate"] = c.Today,
            ["LoanApplication_EstimatedDisbursementDate"] = c.Today.AddDays(1),
            ["LoanApplication_FirstMonthlyPaymentDate"] = c.Today.AddMonths(1),
            ["Date_Create"] = c.Now,
            ["Date_Create_Date"] = c.Today,
            ["Customer_FullName"] = c.Customer["Person"]["FullName"],
            ["Person_IdNumber"] = c.Customer["Person"]["Person_IdNumber"],
            ["SYS_Origin_Status_Description"] = "Borrador",
            ["Active"] = 1,
            ["Status"] = "Draft",
            ["DEDU_Periodicity_Id"] = c.Int("DEDU_Periodicity_Id"),
            ["RefundLoanIds"] = new JArray(),
            ["AdditionalInfo"] = new JObject { ["LOANA_LoanApplicationAdditionalInfo_Id"] = id, ["LOANA_LoanApplication_Id"] = id, ["Active"] = 1 },
        };
        applications.Add(application);
        Recompute(c, application);
        var online = (JObject)type["OnlineService"];
        return new
        {
            LOANA_LoanApplication = Public(application),
            LOANA_LoanApplicationAdditionalInfo = application["AdditionalInfo"],
            LOANA_DefAvailability = new
            {
                LOANA_DefAvailability_Id = (int)type["LOAN_LoanType_Id"],
                LOAN_LoanType_Id = (int)type["LOAN_LoanType_Id"],
                LOAN_LoanType_Code = (string)type["LoanType_Code"],
                LoanType_Name = (string)type["LoanType_Name"],
                DefAvailability_MaximumTerm = MaximumTerm(c, type),
                DefAvailability_FirstPaymentDate = c.Today.AddMonths(1),
                AvailableAmount = Availability(c, type),
                Active = 1,
            },
            LoanTypeOnlineServiceDefinition = online,
            AutomaticLoanRefund = new JArray(),
            LoanAvaiableForRefund = (int)online["LoanTypeOnlineServiceDefinition_AllowPayingAnotherLoan"] == 1
                ? new JArray(c.Mine("Loans").OfType<JObject>().Where(l => (string)l["Status"] == "ACT").Select(PaymentInformation))
                : new JArray(),
            LoanTypeInterestRate = new
            {
                LOAN_LoanTypeInterestRate_Id = (int)type["LOAN_LoanType_Id"],
                LOAN_LoanType_Id = (int)type["LOAN_LoanType_Id"],
                LoanTypeInterestRate_Type = "F",
                LoanTypeInterestRate_OrdinaryInterestRate = (double)type["InterestRate"],
                LoanTypeInterestRate_LatePaymentInterestRate = (double)type["LatePaymentInterestRate"],
                LoanTypeAdditionalInfo_OperationWillBeCancelledAtDueDate = 0,
                Active = 1,
            },
            Parameter_AllowMassiveLoanConsolidation = true,
        };
    }

    private static object UpdateRefund(Call c)
    {
        var application = Draft(c, c.Long("LOANA_LoanApplication_Id"));
        var ids = new JArray();
        foreach (var item in (c.Get("LoanPaymentList") as JArray ?? new JArray()).Where(i => i["IsChecked"] == null || i["IsChecked"].Type != JTokenType.Boolean || (bool)i["IsChecked"]))
        {
            var loan = c.Own("Loans", "LOAN_LoanOperation_Id", (long)item["LOAN_LoanOperation_Id"], "La operación a cancelar no existe o no le pertenece.");
            if ((string)loan["Status"] != "ACT")
            {
                throw new CoreFault($"La operación {loan["LoanOperation_AppId"]} ya está cancelada.");
            }
            ids.Add(loan["LOAN_LoanOperation_Id"]);
        }
        var previous = application["RefundLoanIds"];
        application["RefundLoanIds"] = ids;
        Recompute(c, application);
        if ((decimal)application["AdditionalInfo"]["LoanApplicationAdditionalInfo_DisbursementNetAmount"] < 0)
        {
            application["RefundLoanIds"] = previous;
            Recompute(c, application);
            throw new CoreFault("El monto del crédito no alcanza para cancelar las operaciones seleccionadas.");
        }
        return null;
    }

    private static double Periods(decimal principal, double annualRate, decimal payment, double factor)
    {
        var rate = annualRate / 100 / 12 / factor;
        if (payment <= 0)
        {
            throw new CoreFault("Indique la cuota que desea pagar.");
        }
        if (rate == 0)
        {
            return Math.Ceiling((double)(principal / payment));
        }
        var ratio = (double)principal * rate / (double)payment;
        if (ratio >= 1)
        {
            throw new CoreFault("La cuota indicada no alcanza para cubrir los intereses.");
        }
        // The fewest periods whose quota, rounded to the cent as Annuity gives it, the payment covers.
        var periods = Math.Ceiling(-Math.Log(1 - ratio) / Math.Log(1 + rate));
        return periods > 1 && LoanEndpoints.Annuity(principal, annualRate, periods - 1, factor) <= payment ? periods - 1 : periods;
    }

    private static object CalculateTerm(Call c)
    {
        var type = LoanEndpoints.LoanType(c, c.Int("LOAN_LoanType_Id"));
        var rate = c.Dec("LoanApplication_AnnualnterestRate") > 0 ? (double)c.Dec("LoanApplication_AnnualnterestRate") : (double)type["InterestRate"];
        var periods = Periods(c.Dec("Principal"), rate, c.Dec("LoanPaymentPeriodicity"), Factor(c));
        var months = Math.Round(periods / Factor(c), 2);
        if (months > (double)type["MaximumTerm"])
        {
            throw new CoreFault($"Con esa cuota el plazo supera el máximo de {MaximumTerm(c, type)} cuotas. Aumente la cuota.");
        }
        return new { LoanTermPeriodicity = periods, MonthsTerm = months };
    }

    private static List<JObject> Rules(Call c, JObject application)
    {
        var type = LoanEndpoints.LoanType(c, (int)application["LOAN_LoanType_Id"]);
        var info = application["AdditionalInfo"];
        var rules = new List<JObject>();
        void Rule(int id, string name, string message)
        {
            rules.Add(new JObject
            {
                ["LOANA_LoanApplicationCreditRuleEvaluation_Id"] = id,
                ["LOANA_LoanApplication_Id"] = application["LOANA_LoanApplication_Id"],
                ["LOANA_LoanTypeCreditRule_Id"] = id,
                ["LoanApplicationCreditRuleEvaluation_Name"] = name,
                ["LoanApplicationCreditRuleEvaluation_NonComplianceAction"] = "RHZ",
                ["LoanApplicationCreditRuleEvaluation_NonComplianceMessage"] = message,
                ["LoanApplicationCreditRuleEvaluation_IgnoreAuthorized"] = 0,
                ["Active"] = 1,
            });
        }
        if ((decimal)application["LoanApplication_RequestAmount"] > Availability(c, type))
        {
            Rule(1, "Disponibilidad", $"El monto solicitado supera su disponibilidad de {SavingsEndpoints.Amount(Availability(c, type))}.");
        }
        if ((decimal)info["LoanApplicationAdditionalInfo_NewMonthlyPaymentTotal"] > (decimal)(c.Customer["MonthlyPaymentCapacity"] ?? 0))
        {
            Rule(2, "Capacidad de pago", $"La cuota total de {SavingsEndpoints.Amount((decimal)info["LoanApplicationAdditionalInfo_NewMonthlyPaymentTotal"])} supera su capacidad de pago de {SavingsEndpoints.Amount((decimal)c.Customer["MonthlyPaymentCapacity"])}.");
        }
        if ((decimal)info["LoanApplicationAdditionalInfo_DisbursementNetAmount"] < 0)
        {
            Rule(3, "Monto neto", "El monto no alcanza para cancelar las operaciones seleccionadas.");
        }
        return rules;
    }

    private static object Evaluate(Call c)
    {
        var requested = c.Get("LOANA_LoanApplication") as JObject ?? throw new CoreFault("No se recibió la solicitud de crédito.");
        var application = Draft(c, (long?)requested["LOANA_LoanApplication_Id"] ?? 0);
        var type = LoanEndpoints.LoanType(c, (int)application["LOAN_LoanType_Id"]);
        if (c.Dec("NetAmount") > 0)
        {
            // The amount the customer asks for is net: the loan also covers the balances of the loans it refunds.
            application["LoanApplication_RequestAmount"] = c.Dec("NetAmount") + Refunds(c, application).Sum(l => (decimal)l["LoanOperation_Balance"]);
        }
        else if ((decimal?)requested["LoanApplication_RequestAmount"] > 0)
        {
            application["LoanApplication_RequestAmount"] = requested["LoanApplication_RequestAmount"];
        }
        var months = (double?)requested["LoanApplication_MonthlyTerm"] ?? 0;
        var perPeriod = (decimal?)requested["LoanApplication_LoanPaymentPeriodicity"] ?? 0;
        if (c.Bool("KeepSelectedQuota") && perPeriod > 0)
        {
            months = Periods((decimal)application["LoanApplication_RequestAmount"], (double)application["LoanApplication_AnnualnterestRate"], perPeriod, Factor(c)) / Factor(c);
        }
        else if (months <= 0 && ((double?)requested["LoanApplication_LoanTermPeriodicity"] ?? 0) > 0)
        {
            months = (double)requested["LoanApplication_LoanTermPeriodicity"] / Factor(c);
        }
        if (months > 0)
        {
            if (months > (double)type["MaximumTerm"])
            {
                throw new CoreFault($"El plazo máximo para este crédito es de {MaximumTerm(c, type)} cuotas.");
            }
            application["LoanApplication_MonthlyTerm"] = Math.Round(months, 2);
        }
        if (c.Get("LOANA_LoanApplicationAdditionalInfo") is JObject extra)
        {
            application["AdditionalInfo"]["UseSinpePaymentMode"] = extra["UseSinpePaymentMode"] ?? false;
            application["AdditionalInfo"]["PERS_BankingAccount_Id"] = extra["PERS_BankingAccount_Id"] ?? 0;
            application["AdditionalInfo"]["LoansPaymentAmount"] = extra["LoansPaymentAmount"] ?? 0;
        }
        Recompute(c, application);
        return new
        {
            LOANA_LoanApplication = Public(application),
            LOANA_LoanApplicationAdditionalInfo = application["AdditionalInfo"],
            LOANA_LoanApplicationCreditRuleEvaluationList = Rules(c, application),
        };
    }

    private static object SavePaymentMode(Call c)
    {
        var application = Draft(c, c.Long("LOANA_LoanApplication_Id"));
        var requested = c.Get("PaymentMode") as JObject ?? throw new CoreFault("Seleccione la forma de desembolso.");
        var mode = SavingsEndpoints.PaymentMode(c, "DISBURST", (int?)requested["DATA_PaymentMode_Id"], (long?)requested["PERS_BankingAccount_Id"]);
        var saved = (JObject)requested.DeepClone();
        saved["LOANA_LoanApplicationPaymentMode_Id"] = application["LOANA_LoanApplication_Id"];
        saved["LOANA_LoanApplication_Id"] = application["LOANA_LoanApplication_Id"];
        saved["DATA_PaymentMode_Name"] = mode["PaymentMode_Name"];
        saved["PaymentMode_ShortName"] = mode["PaymentMode_ShortName"];
        saved["LoanApplicationPaymentMode_Amount"] = c.Dec("DisbursmentNetAmount") > 0 ? c.Dec("DisbursmentNetAmount") : application["AdditionalInfo"]["LoanApplicationAdditionalInfo_DisbursementNetAmount"];
        application["PaymentModeSaved"] = saved;
        return new { LoanApplicationPaymentModeList = new[] { saved } };
    }

    private static object Approve(Call c)
    {
        var requested = c.Get("LOANA_LoanApplication") as JObject ?? throw new CoreFault("No se recibió la solicitud de crédito.");
        var application = Draft(c, (long?)requested["LOANA_LoanApplication_Id"] ?? 0);
        var type = LoanEndpoints.LoanType(c, (int)application["LOAN_LoanType_Id"]);
        Recompute(c, application);
        var blocking = Rules(c, application).FirstOrDefault();
        if (blocking != null)
        {
            throw new CoreFault((string)blocking["LoanApplicationCreditRuleEvaluation_NonComplianceMessage"]);
        }
        var number = (string)application["LOANA_LoanApplicationAppId"];
        if (c.Str("ProcessType") != "A")
        {
            application["Status"] = "Submitted";
            application["SYS_Origin_Status_Description"] = "Enviada";
            c.AddFeed("Solicitud de crédito", $"{number} enviada para revisión");
            c.Message = $"Su solicitud {number} fue enviada para revisión.";
            return null;
        }
        if ((int)type["OnlineService"]["LoanTypeOnlineServiceDefinition_AllowLoanApplicationOnlineApproval"] != 1)
        {
            throw new CoreFault("Este tipo de crédito no se aprueba en línea; envíe la solicitud para revisión.");
        }
        var net = (decimal)application["AdditionalInfo"]["LoanApplicationAdditionalInfo_DisbursementNetAmount"];
        var loan = LoanEndpoints.AddLoan(c, type, (decimal)application["LoanApplication_RequestAmount"], (double)application["LoanApplication_MonthlyTerm"], (decimal)application["LoanApplication_MonthlyPayment"], "");
        foreach (var refunded in Refunds(c, application).ToList())
        {
            var balance = (decimal)refunded["LoanOperation_Balance"];
            refunded["LoanOperation_Balance"] = 0m;
            refunded["Status"] = "LIQ";
            refunded["Active"] = 0;
            refunded["LoanOperation_ActualCancelationDate"] = c.Today;
            refunded["LoanOperation_LiquidatedByOperation"] = loan["LOAN_LoanOperation_Id"];
            LoanEndpoints.AddTransaction(c, refunded, "CAN", $"Cancelación con la operación {loan["LoanOperation_AppId"]}", balance, balance, 0m);
        }
        var destination = "";
        if (application["PaymentModeSaved"] is JObject mode)
        {
            c.Mine("Withdrawals").Add(new JObject { ["LOANA_LoanApplication_Id"] = application["LOANA_LoanApplication_Id"], ["Amount"] = net, ["DATA_PaymentMode_Id"] = mode["DATA_PaymentMode_Id"], ["PERS_BankingAccount_ID"] = mode["PERS_BankingAccount_Id"], ["Date"] = c.Now });
            destination = $"por {mode["DATA_PaymentMode_Name"]}";
        }
        else
        {
            var account = SavingsEndpoints.Account(c, (int)c.Customer["GiftCardSavingsAccountId"]);
            SavingsEndpoints.Move(c, account, net, 0m, $"Desembolso de crédito {loan["LoanOperation_AppId"]}");
            destination = $"a la cuenta {account["SavingsAccount_Number"]}";
        }
        application["Status"] = "Approved";
        application["SYS_Origin_Status_Description"] = "Aprobada";
        application["LOAN_LoanOperation_Id"] = loan["LOAN_LoanOperation_Id"];
        application["LoanOperation_AppId"] = loan["LoanOperation_AppId"];
        c.AddFeed("Crédito aprobado", $"{loan["LoanOperation_AppId"]} por {SavingsEndpoints.Amount((decimal)loan["LoanOperation_PrincipalAmount"])}");
        c.Message = $"Su crédito {loan["LoanOperation_AppId"]} fue aprobado; se desembolsan {SavingsEndpoints.Amount(net)} {destination}.";
        return null;
    }
}
