/*
 * Response holding the list of agenda sites and the SessionTag of the call.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AgendaSiteResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<AgendaSite> VloListSite { get; set; }
    }
}
