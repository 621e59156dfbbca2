/*
 * Records one month of a customer's dividend distribution, keyed by process id, customer id, year
 * and month. It holds the month's totals, two factors and the resulting amount. Nothing here
 * derives the amount from the factors.
 */
using SQLite;

namespace ebank.Models.Base
{
    public class DividendsMonthlyDistribution
    {
        public int DIVI_DistributionProcess_Id { get; set; }
        public int CUST_Customer_Id { get; set; }
        public int MonthlyDistribution_Year { get; set; }
        public int MonthlyDistribution_Month { get; set; }
        public decimal MonthlyDistribution_TotalCapital { get; set; }
        public decimal MonthlyDistribution_TotalLoanInterest { get; set; }
        public decimal MonthlyDistribution_CapitalFactor { get; set; }
        public decimal MonthlyDistribution_InterestFactor { get; set; }
        public decimal MonthlyDistribution_DividendsAmount { get; set; }
    }
}
