/*
 * Returns the savings account from a create call: ids, number, name, dates, status, row version,
 * type name and balance, plus the SessionTag.
 */
using System;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CreateAccountAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        /// <summary>
        /// Ids and dates are nullable and may be absent; Balance is a plain decimal and reads 0
        /// when not set.
        /// </summary>
        public int? SAV_SavingsAccount_Id { get; set; }

        public int? SAV_SavingsAccountType_Id { get; set; }

        public int? CUST_Customer_Id { get; set; }

        public string SavingsAccount_Number { get; set; }

        public string SavingsAccount_Name { get; set; }

        public DateTime? SavingsAccount_OpenDate { get; set; }

        public DateTime? SavingsAccount_CloseDate { get; set; }

        public DateTime? SavingsAccount_ReviewDate { get; set; }

        public int? SYS_OriginStatus_Id { get; set; }

        public byte[] RowVersionId { get; set; }

        public string SavingsAccountType_Name { get; set; }

        public decimal Balance { get; set; }

    }
}
