/*
 * Request for customer B2B transactions. It combines a client id, status type, filter text,
 * service type and date range with an authorization flag and the ids of one authorization request
 * and one transaction.
 */
using System;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class CustomerTransactionsB2BAppRequest
    {
        public CustomerTransactionsB2BAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int SibuClientId { get; set; }
        public string StatusType { get; set; }
        public string Filter { get; set; }
        public int ServiceType_Id { get; set; }
        /// <summary>
        /// DateFrom and DateTo default to DateTime.MinValue when unset, because DateTime is a
        /// non-nullable struct.
        /// </summary>
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public bool RequireAuthorizationByCustomer { get; set; }
        public long B2BC_CustomerTransactionAuthorizationRequest_Id { get; set; }
        public long B2BC_CustomerTransaction_Id { get; set; }

    }
}
