/*
 * Response holding the agenda template list and the SessionTag of the call.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AgendaTemplateResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<AgendaTemplate> VloListAgendaTemplate { get; set; }
    }
}
