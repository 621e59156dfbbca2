/*
 * Holds one authorization request for a customer transaction. It carries the request's type,
 * email, detail and status, the response date, value, remarks and responding user, plus audit
 * fields and a UserName text. It points back to its transaction by B2BC_CustomerTransaction_Id,
 * and ECommerceCustomerTransaction nests it as TransactionAuthorizationRequest.
 */
using SQLite;
using System;

namespace ebank.Models.Base
{
    public class ECommerceCustomerTransactionAuthorization
    {
        public long? B2BC_CustomerTransactionAuthorizationRequest_Id { get; set; }
        public long? B2BC_CustomerTransaction_Id { get; set; }
        public int? CUST_Customer_Id { get; set; }
        public string CustomerTransactionAuthorizationRequest_Type { get; set; }
        public string CustomerTransactionAuthorizationRequest_Email { get; set; }
        public string CustomerTransactionAuthorizationRequest_Detail { get; set; }
        public string CustomerTransactionAuthorizationRequest_Status { get; set; }
        public DateTime? CustomerTransactionAuthorizationRequest_ResponseDate { get; set; }
        /// <summary>
        /// The response value is a nullable int, while the request status is a string.
        /// </summary>
        public int? CustomerTransactionAuthorizationRequest_ResponseValue { get; set; }
        public string CustomerTransactionAuthorizationRequest_ResponseObs { get; set; }
        public int? CustomerTransactionAuthorizationRequest_ResponseUser { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }

        public string UserName { get; set; }



    }
}
