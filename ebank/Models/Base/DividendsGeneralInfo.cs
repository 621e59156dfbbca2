/*
 * Holds one customer's dividends summary for a distribution process. It carries the process code,
 * name and start and end year and month, the customer identifiers, the tax percentage and tax
 * amount, and a set of decimal totals. No member computes anything, so totals such as
 * TotalExcedente or ExcedenteNeto hold only what a caller assigns.
 */
using SQLite;

namespace ebank.Models.Base
{
    public class DividendsGeneralInfo
    {
        /// <summary>
        /// Unlike every other member this is a public field rather than a property, so code that
        /// reflects only over properties will skip it.
        /// </summary>
        public decimal CustomerDividends_PrepaidAmount;

        public int DIVI_DistributionProcess_Id { get; set; }
        public string DistributionProcess_Code { get; set; }
        public string DistributionProcess_Name { get; set; }
        public int DistributionProcess_StartYear { get; set; }
        public int DistributionProcess_StartMonth { get; set; }
        public int DistributionProcess_EndYear { get; set; }
        public int DistributionProcess_EndMonth { get; set; }
        public long DIVI_CustomerDividends_Id { get; set; }
        public int CUST_Customer_Id { get; set; }
        public string Cedula { get; set; }
        public string NumEmpleado { get; set; }
        public string Nombre { get; set; }
        public string NombreCedula { get; set; }
        /// <summary>
        /// The tax percentage is a float while every amount is a decimal, so arithmetic between
        /// them needs an explicit cast.
        /// </summary>
        public float DistributionProcess_TaxPercentage { get; set; }
        public decimal CustomerDividends_TaxAmount { get; set; }
        public decimal ExcedenteAutomatico { get; set; }
        public decimal ExcedenteManual { get; set; }
        public decimal TotalExcedente { get; set; }
        public decimal Adelantos { get; set; }
        public decimal Capitalizacion { get; set; }
        public decimal Ahorros { get; set; }
        public decimal OtrosMovs { get; set; }
        public decimal AjustesGravados { get; set; }

        public decimal AjustesExentos { get; set; }
        public decimal LiquidacionCHK { get; set; }
        public decimal LiquidacionIR { get; set; }
        public decimal Excedente { get; set; }
        public decimal Liquidaciones { get; set; }
        public decimal MovGravados { get; set; }
        public decimal MovExentos { get; set; }
        public decimal Disponible { get; set; }
        public decimal MenosIR { get; set; }
        public decimal ExcedenteNeto { get; set; }
    }
}
