/*
 * Carries a sale invoice: numbering, warehouse and price list, order, currency, customer and
 * addresses, amounts, tax exemption, audit stamps and billing submission results with PDF files.
 * It holds data only; none of the amount fields are derived from one another here.
 */
using System;

namespace ebank.Models.Base
{
    public class SaleInvoice
    {
        public Int64? SALE_Invoice_Id { get; set; }
        public Int64? Invoice_Number { get; set; }
        public Int32? Invoice_Year { get; set; }
        public Int32? Invoice_Month { get; set; }
        public Int32? INVT_PriceList { get; set; }
        public Int32? INVT_Warehouse_Id { get; set; }
        public string Warehouse_Name { get; set; }
        public Int64? SALE_CustomerOrder_Id { get; set; }
        public string CustomerOrder_AppID { get; set; }
        public Int32? DATA_CurrencyType_Id { get; set; }
        public string CurrencyType_Name { get; set; }
        public Int32? CUST_Customer_Id { get; set; }
        public string CustomerFullName { get; set; }
        public string Invoice_CustomerName { get; set; }
        public Int32? PERS_EntityAddress_Id_ShippingAddress { get; set; }
        public string ShippingDetailedAddress { get; set; }
        public Int32? PERS_EntityAddress_Id_BillingAddress { get; set; }
        public string BillingDetailedAddress { get; set; }
        public Int64? GL_VoucherDefinition_Id { get; set; }
        public DateTime? Invoice_IssueDate { get; set; }
        /// <summary>
        /// Subtotal, discount, subtotal after discount, shipping, three taxes with a separate Taxes
        /// total, rounding and Total are all stored Decimal? values; this class does not check that
        /// they add up, so code that changes one must set the related totals itself.
        /// </summary>
        public Decimal? Invoice_Subtotal { get; set; }
        public Decimal? Invoice_DiscountAmount { get; set; }
        public Decimal? Invoice_SubtotalAfterDiscount { get; set; }
        public Decimal? Invoice_ShippingAndHandling { get; set; }
        public Decimal? Invoice_Tax01 { get; set; }
        public Decimal? Invoice_Tax02 { get; set; }
        public Decimal? Invoice_Tax03 { get; set; }
        public Decimal? Invoice_Taxes { get; set; }
        public Decimal? Invoice_RoundingAmount { get; set; }
        /// <summary>
        /// Exemption is an Int32? flag, with its detail kept as free text in the next property.
        /// </summary>
        public Int32? Invoice_TaxExempt { get; set; }
        public string Invoice_TaxExemptDetail { get; set; }
        public Int64? CASH_OperationProcessTransaction { get; set; }
        public Decimal? Invoice_Total { get; set; }
        public string Invoice_Obs { get; set; }
        public string Invoice_Status { get; set; }
        public Int32? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public Int32? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public Int32? Active { get; set; }
        public Byte[] RowVersionId { get; set; }

        //Campos para Facturación Electrónica
        public string Bill_SendingStatus { get; set; }
        /// <summary>
        /// The sending status, response text and bill id sit beside a presentation id with its PDF
        /// bytes and invoice number; each PDF is held whole as a byte array.
        /// </summary>
        public string Bill_ATVResponse { get; set; }
        public Int64? BillId { get; set; }
        public Int64? ATV_SaleVoucherPresentation_Id { get; set; }
        public Byte[] Invoice_PDFFile { get; set; }
        public string Invoice_ATVInvoiceNumber { get; set; }
        /// <summary>
        /// The NUL-suffixed presentation id, PDF bytes and invoice number form a second set
        /// parallel to the three above, kept in separate properties.
        /// </summary>
        public Int64? ATV_SaleVoucherPresentation_Id_NUL { get; set; }
        public Byte[] Invoice_PDFFileNUL { get; set; }
        public string Invoice_ATVInvoiceNumberNUL { get; set; }
    }
}
