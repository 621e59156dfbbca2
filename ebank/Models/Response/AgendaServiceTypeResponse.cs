/*
 * Response carrying the agenda service types list together with the call's SessionTag.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AgendaServiceTypeResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<AgendaServiceType> VloListServiceType { get; set; }
    }
}
