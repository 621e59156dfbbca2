/*
 * Payable service: a nullable ID, the service name, its company's name and ProgrammingAlias text.
 */
using System;

namespace ebank.Models.Base
{
    public class ServicePaymentDefinition
    {
        public Int32? ESRV_ServicePaymentDefinition_Id { get; set; }
        public string ServicePaymentDefinition_Name { get; set; }
        public string ESRV_ServicePaymentCompany_Name { get; set; }
        public string ProgrammingAlias { get; set; }
    }
}
