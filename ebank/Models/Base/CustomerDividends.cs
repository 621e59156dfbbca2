/*
 * Holds one customer's dividend figures for a distribution process, together with the display
 * flags, title, note and period text that accompany them. All amounts are plain stored values, and
 * no arithmetic links them here.
 */
namespace ebank.Models.Base
{
	public class CustomerDividends
	{
		public string DistributionProcess_Name { get; set; }
		/// <summary>
		/// Ids and amounts from here through the savings amount to liquidate are non-nullable, so
		/// unset ones read 0 rather than null.
		/// </summary>
		public long DIVI_CustomerDividends_Id { get; set; }
		public int DIVI_DistributionProcess_Id { get; set; }
		public int CUST_Customer_Id { get; set; }
		public decimal CustomerDividends_CalculatedAmount { get; set; }
        public decimal CustomerDividends_PrepaidAmount { get; set; }
        public decimal CustomerDividends_SavingsAmount { get; set; }
        public decimal CustomerDividends_CapitalizationAmount { get; set; }
        public decimal CustomerDividends_ExemptManualTransaction { get; set; }
        public decimal CustomerDividends_TaxedManualTransaction { get; set; }
        public decimal CustomerDividends_ManualCalculatedAmount { get; set; }
        public decimal CustomerDividends_OtherTransactionAmount { get; set; }
        public decimal CustomerDividends_TaxAmount { get; set; }
        public decimal CustomerDividends_DividendsLiquidated { get; set; }
        public decimal CustomerDividends_DividendsBalance { get; set; }
        public decimal CustomerDividends_SavingsAmountToLiquidate { get; set; }
        public string CustomerDividends_ReportMessage { get; set; }
		public string DividendOnlineServiceDefinition_Title { get; set; }
		/// <summary>
		/// The first four show flags are non-nullable ints that default to 0. The later ones are
		/// nullable and may also be null, so any reader has to handle both cases.
		/// </summary>
		public int DividendOnlineServiceDefinition_ShowOnline { get; set; }
		public int DividendOnlineServiceDefinition_ShowTotalAmount { get; set; }
		public int DividendOnlineServiceDefinition_ShowTaxAmount { get; set; }
		public int DividendOnlineServiceDefinition_ShowNetAmount { get; set; }
		public int? DividendOnlineServiceDefinition_ShowPrepaidAmout { get; set; }
		public int? DividendOnlineServiceDefinition_ShowCapitalizationAmount { get; set; }
		public int? DividendOnlineServiceDefinition_ShowSavingsAmount { get; set; }
		public int? DividendOnlineServiceDefinition_ShowOtherTransactionAmount { get; set; }
		public int? DividendOnlineServiceDefinition_ShowSavingsAmountToLiquidate { get; set; }
		public int? DividendOnlineServiceDefinition_ShowCalculationDetail { get; set; }
		public string DividendOnlineServiceDefinition_Note01 { get; set; }
		public string DistributionProcess_Code { get; set; }
		/// <summary>
		/// Period bounds are kept as strings, not dates, so no date parsing or comparison happens
		/// on them here.
		/// </summary>
		public string PeriodFrom { get; set; }
		public string PeriodTo { get; set; }
	}
}
