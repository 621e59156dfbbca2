/*
 * Response holding a list of AgendaCancellationResponse items as cancellation reasons, plus the
 * call's SessionTag.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AgendaCancellationReasonResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<AgendaCancellationResponse> VloListCancellationReason { get; set; }
    }
}
