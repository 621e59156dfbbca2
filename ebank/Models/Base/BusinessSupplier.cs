/*
 * Supplier of a business customer: a non-null customer ID, full name, SupplierRelationship_Obs
 * text, optional order, WhatsApp number, email, catalog link and logo URL.
 */
using System;

namespace ebank.Models.Base
{
    public class BusinessSupplier
    {
        public int B2BS_Customer_Id { get; set; }
        public string Server_FullName { get; set; }
        public string SupplierRelationship_Obs { get; set; }
        public Int32? ServerCustomer_Order { get; set; }
        public string ServerCustomer_WhatsappNumber { get; set; }
        public string ServerCustomer_EmailToFinalCustomers { get; set; }
        public string Customer_ProductCatalogLink { get; set; }
        public string LogoImageUrl { get; set; }
    }
}
