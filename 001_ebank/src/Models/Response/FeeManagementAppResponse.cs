using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Response
{
    public class FeeManagementAppResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<CustomerFeeStatusType> CustomerFeeStatusTypeList { get; set; }
        //Comisiones
        public List<CustomerFee> MFEE_CustomerFeeList { get; set; }
        public List<byte[]> Report { get; set; }
    }
}
