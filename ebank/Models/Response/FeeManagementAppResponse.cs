/*
 * Response carrying fee status types and customer fees, plus a Report list in which each entry is
 * one raw byte array.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class FeeManagementAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<CustomerFeeStatusType> CustomerFeeStatusTypeList { get; set; }
        //Comisiones
        public List<CustomerFee> MFEE_CustomerFeeList { get; set; }
        public List<byte[]> Report { get; set; }
    }
}
