/*
 * Lookup key of a payable service: a nullable ID and the label shown to customers.
 */
using System;

namespace ebank.Models.Base
{
    public class ServicePaymentDefinitionLookupKey
    {
        public Int32? ESRV_ServicePaymentDefinitionLookupKey_Id { get; set; }
        public string ServicePaymentDefinitionLookupKey_CustomerLabel { get; set; }
    }
}
