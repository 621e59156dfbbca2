/*
 * Sends a customer's edited CustomerInformation with the customer id and an optional region id;
 * SessionTag starts as a new BaseCallInfo.
 */
using System;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class UpdateCustomerInformationAppRequest
    {
        public UpdateCustomerInformationAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int Cust_Customer_Id { get; set; }
        public Int32? CUST_Region_Id { get; set; }
        public CustomerInformation Data { get; set; }
    }
}
