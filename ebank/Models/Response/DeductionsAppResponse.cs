/*
 * Response with the list of deduction process definitions and the SessionTag of the call.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class DeductionsAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<DeductionProcessDefinition> ProcessDeductions { get; set; }
    }
}
