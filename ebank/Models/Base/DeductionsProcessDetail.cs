/*
 * Holds one deduction line of a process: customer data, requested and deducted amounts, payment
 * and receipt data. It also builds a display string from the requested amount and the
 * percentage-or-amount flag.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class DeductionsProcessDetail
    {
        public long DEDU_ProcessDetail_Id { get; set; }
        public int DEDU_ProcessDefinition_Id { get; set; }
        public string TipoElemento { get; set; }
        public string ElementAppId { get; set; }
        public string ProcessDetail_ElementCode { get; set; }
        public string ProcessDetail_CollectDescription { get; set; }
        public int CUST_Customer_Id { get; set; }
        public string Cedula { get; set; }
        public string NumeroEmpleado { get; set; }
        public string NombreEmpleado { get; set; }
        public string Descripcion { get; set; }

        /// <summary>
        /// Backing field that keeps the raw requested value; the getter below filters it on read,
        /// while the setter stores any value unchanged.
        /// </summary>
        decimal _CantiadaSolicitada;
        public decimal CantiadaSolicitada
        {
            get{
                // With flag "P" the amount is read as a percentage, so a stored value above 100
                // reads back as 0.00. For example, 150 with "P" reads 0, 100 with "P" reads 100,
                // and 150 with any other flag reads 150.
                if (_CantiadaSolicitada > 100 && ProcessDetail_PercentageorAmount == "P")
                { return 0.00M; }
                return _CantiadaSolicitada;
            }
            set => _CantiadaSolicitada = value;
        }
        public decimal CantidadDeducida { get; set; }
        public int ProcessDetail_DeductionPriority { get; set; }
        public int ProcessDetail_PaymentNumber { get; set; }
        public string ProcessDetail_PercentageorAmount { get; set; }
        public bool IncludeInTotalAmount { get; set; }
        public int Type_Id { get; set; }
        public string ProcessDetail_CollectDepositNumber { get; set; }
        public string ProcessDetail_CollectReceiptNumber { get; set; }
        public DateTime? ProcessDetail_PaymentDate { get; set; }
        public string PoMDetail
        {
            get
            {
                // Only the exact string "P" gives the "%" suffix; null, lowercase "p" or any other
                // text gives an empty suffix.
                if (ProcessDetail_PercentageorAmount != "P")
                {
                    return "";
                }
                else
                {
                    return "%";
                }
            }
        }
        public string CantiadaSolicitadaToString
        {
            get
            {
                // Uses the filtered getter, so in an en-US culture 12.5 with "P" shows "12.50%",
                // 1500 with "P" shows "0.00%", and 12.5 with "A" shows "12.50".
                return string.Format("{0}{1}",CantiadaSolicitada.ToString("N2"),PoMDetail);
            }
        }
    }
}
