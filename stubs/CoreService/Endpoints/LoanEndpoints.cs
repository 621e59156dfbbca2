// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class LoanEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Loan/GetLoans", c => new { Loans = c.Mine("Loans").Where(l => c.Bool("ShowLiquidatedOperations") || (string)l["Status"] == "ACT"), LoanTypeList = new JArray() });
        router.Post("Loan/GetLoanTransactionHistory", History);
        router.Post("Loan/LoanOperationActions", Actions);
    }

    public static JObject LoanType(Call c, int id)
    {
        return CoreState.Find(c.Catalog("LoanTypes"), "LOAN_LoanType_Id", id) ?? throw new CoreFault("El tipo de crédito no existe.");
    }

    public static decimal Annuity(decimal principal, double annualRate, double periods, double periodsPerMonth = 1)
    {
        var rate = annualRate / 100 / 12 / periodsPerMonth;
        if (periods <= 0)
        {
            return 0;
        }
        var payment = rate == 0 ? (double)principal / periods : (double)principal * rate / (1 - Math.Pow(1 + rate, -periods));
        return Math.Round((decimal)payment, 2);
    }

    public static JObject AddLoan(Call c, JObject type, decimal principal, double months, decimal monthlyPayment, string alias)
    {
        var loans = c.Mine("Loans");
        var id = Math.Max(CoreState.NextId(loans, "LOAN_LoanOperation_Id"), 101);
        var loan = new JObject
        {
            ["LOAN_LoanOperation_Id"] = id,
            ["CUST_Customer_Id"] = c.CustomerId,
            ["LoanOperation_AppId"] = $"CR-{c.CustomerId}-{id}",
            ["LOAN_LoanType_Id"] = type["LOAN_LoanType_Id"],
            ["LoanType_Code"] = type["LoanType_Code"],
            ["LoanType_Name"] = type["LoanType_Name"],
            ["DATA_CurrencyType_Id"] = 1,
            ["CurrencyType_Name"] = "Colones",
            ["LoanOperation_PrincipalAmount"] = principal,
            ["LoanOperation_DisbursedAmount"] = principal,
            ["LoanOperation_Balance"] = principal,
            ["LoanOperation_MonthsTerm"] = months,
            ["LoanOperation_MonthlyPayment"] = monthlyPayment,
            ["LoanOperation_NewMonthlyPayment"] = monthlyPayment,
            ["LoanOperation_OrdinaryAnnualInterestRate"] = type["InterestRate"],
            ["LoanOperation_LatePaymentAnnualInterestRate"] = type["LatePaymentInterestRate"],
            ["LoanOperation_OperationDate"] = c.Today,
            ["LoanOperation_FirstPaymentDate"] = c.Today.AddMonths(1),
            ["LoanOperation_LastScheduledPaymentDate"] = c.Today.AddMonths((int)Math.Ceiling(months)),
            ["LoanOperation_NextPaymentDate"] = c.Today.AddMonths(1),
            ["LoanOperation_IsOverdue"] = false,
            ["LoanOperation_OverdueQuantity"] = 0,
            ["LoanOperation_OverdueAmount"] = 0m,
            ["LoanOperation_InterestCalculatedDays"] = 0,
            ["LoanOverduePeriods"] = 0,
            ["DEDU_Periodicity_Id"] = c.State.Data["Periodicity"]["DEDU_Periodicity_Id"],
            ["DEDU_Periodicity_Days"] = c.State.Data["Periodicity"]["Periodicity_Days"],
            ["Periodicity_Name"] = c.State.Data["Periodicity"]["Periodicity_Name"],
            ["LoanOperation_OperationAlias"] = alias,
            ["FullName"] = c.Customer["Person"]["FullName"],
            ["Person_IdNumber"] = c.Customer["Person"]["Person_IdNumber"],
            ["Active"] = 1,
            ["Status"] = "ACT",
        };
        loans.Add(loan);
        AddTransaction(c, loan, "DES", "Desembolso", principal, 0m, principal);
        return loan;
    }

    public static void AddTransaction(Call c, JObject loan, string code, string name, decimal amount, decimal previous, decimal balance)
    {
        var transactions = c.Mine("LoanTransactions");
        var id = CoreState.NextId(transactions, "LOAN_LoanOperationTH_Id");
        var count = transactions.Count(t => (long)t["LOAN_LoanOperation_Id"] == (long)loan["LOAN_LoanOperation_Id"]);
        transactions.Add(new JObject
        {
            ["LOAN_LoanOperationTH_Id"] = id,
            ["LOAN_LoanOperation_Id"] = loan["LOAN_LoanOperation_Id"],
            ["LoanOperation_AppId"] = loan["LoanOperation_AppId"],
            ["LoanOperationTH_TransactionNumber"] = $"{(long)loan["LOAN_LoanOperation_Id"] * 1000 + count + 1:D6}",
            ["TransactionType_Code"] = code,
            ["TransactionType_Name"] = name,
            ["LoanOperationTH_TransactionByUserDate"] = c.Now,
            ["LoanOperationTH_PaymentScheduleDate"] = c.Today,
            ["LoanOperationTH_TransactionByCustomerDate"] = c.Now,
            ["Date_Create"] = c.Now,
            ["LoanOperationTH_TransactionAmount"] = amount,
            ["LoanOperationTH_AmortizationAmount"] = code == "DES" ? 0m : amount,
            ["LoanOperationTH_OrdinaryInterestAmount"] = 0m,
            ["LoanOperationTH_LoanPreviousBalance"] = previous,
            ["LoanOperationTH_LoanNewBalance"] = balance,
            ["LoanOperationTH_OrdinaryInterestRate"] = loan["LoanOperation_OrdinaryAnnualInterestRate"],
            ["LoanOperationTH_TransactionStatus"] = "APL",
            ["Usuario_Nombre"] = c.Customer["UserName"],
            ["LoanOperationTH_Year"] = c.Today.Year,
            ["LoanOperationTH_Month"] = c.Today.Month,
        });
    }

    private static object History(Call c)
    {
        var loan = c.Own("Loans", "LOAN_LoanOperation_Id", c.Long("LOAN_LoanOperation_Id"), "La operación de crédito no existe o no le pertenece.");
        return new
        {
            LoanTransactions = c.Mine("LoanTransactions")
                .Where(t => (long)t["LOAN_LoanOperation_Id"] == (long)loan["LOAN_LoanOperation_Id"])
                .OrderByDescending(t => (string)t["LoanOperationTH_TransactionNumber"], StringComparer.Ordinal),
        };
    }

    private static object Actions(Call c)
    {
        switch (c.Action("Action", "GetLoanTypeList", "GetLoanOperationSimulation", "GetLoanOperationListForPayment"))
        {
            case "GetLoanTypeList":
                return new { Loans = new JArray(), LoanTypeList = c.Catalog("LoanTypes").Where(t => (int)t["Active"] == 1) };
            case "GetLoanOperationSimulation":
                var type = LoanType(c, c.Int("LOAN_LoanType_Id"));
                var months = (double)c.Dec("MonthsTerm");
                var principal = c.Dec("Principal");
                if (principal <= 0)
                {
                    throw new CoreFault("Indique el monto del crédito.");
                }
                if (months <= 0 || months > (double)type["MaximumTerm"])
                {
                    throw new CoreFault($"El plazo debe estar entre 1 y {type["MaximumTerm"]} meses.");
                }
                var rate = c.Dec("LoanApplication_AnnualnterestRate") > 0 ? (double)c.Dec("LoanApplication_AnnualnterestRate") : (double)type["InterestRate"];
                return new { Loans = new JArray(), LoanTypeList = new JArray(), MonthlyPayment = Annuity(principal, rate, months) };
            case "GetLoanOperationListForPayment":
                return new { Loans = c.Mine("Loans").Where(l => (string)l["Status"] == "ACT"), LoanTypeList = new JArray() };
            default:
                throw new CoreFault("Acción de crédito no soportada.");
        }
    }
}
