/*
 * Describes one customer transaction made through a supplier relationship. It holds the service
 * type, date and status, the authorization requirement and its result, the response data, audit
 * fields and a row version. The linked authorization request appears twice: as an id in
 * B2BC_CustomerTransactionAuthorizationRequest_Id and as the nested
 * TransactionAuthorizationRequest object. No code here keeps those two in step.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class ECommerceCustomerTransaction
    {
        /// <summary>
        /// The B2BC and B2BS transaction ids are separate nullable longs; either, both or neither
        /// may be set.
        /// </summary>
        public long? B2BC_CustomerTransaction_Id { get; set; }
        public long? B2BS_CustomerTransaction_Id { get; set; }
        public string CustomerTransaction_AppId { get; set; }
        public int? B2BC_SupplierRelationship { get; set; }
        public string SupplierRelationship_FullName { get; set; }
        public string CustomerTransaction_ClientCustomerId { get; set; }
        public int? CUST_Customer_Id { get; set; }
        public string Customer_FullName { get; set; }
        public int? B2BC_ServiceType_Id { get; set; }
        public string ServiceType_Name { get; set; }
        public DateTime? CustomerTransaction_TransactionDate { get; set; }
        public string CustomerTransaction_TransactionStatus { get; set; }
        public string TransactionStatusDescription { get; set; }
        /// <summary>
        /// Coded values such as this one and AuthorizationResult are int? with a separate
        /// description string. The description is stored, not computed from the code, so the two
        /// can differ.
        /// </summary>
        public int? CustomerTransaction_RequireAuthorizationByCustomer { get; set; }

        public string RequireAuthorizationByCustomerDescription { get; set; }



        public long? B2BC_CustomerTransactionAuthorizationRequest_Id { get; set; }
        public int? CustomerTransaction_AuthorizationResult { get; set; }
        public string AuthorizationResultDescription { get; set; }
        public string CustomerTransaction_ResponseStatus { get; set; }
        public DateTime? CustomerTransaction_ResponseDate { get; set; }
        public string CustomerTransaction_ResponseValue { get; set; }
        public string CustomerTransaction_ResponseDocumentReference { get; set; }
        public string CustomerTransaction_ResponseDetail { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }
        public byte[] RowVersionId { get; set; }
        public string TypeName { get; set; }
        public string TransactionResult { get; set; }

        public ECommerceCustomerTransactionAuthorization TransactionAuthorizationRequest { get; set; }
    }
}
