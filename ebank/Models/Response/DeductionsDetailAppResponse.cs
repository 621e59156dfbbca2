/*
 * Response with the deductions process detail list and the SessionTag of the call.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;
using System.Collections.Generic;

namespace ebank.Models.Response
{
    public class DeductionsDetailAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<DeductionsProcessDetail> DeductionsDetail { get; set; }
    }
}
