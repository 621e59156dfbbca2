/*
 * Response with the agenda list, the SessionTag and an updatedCustomer flag sent alongside them.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AgendaResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<Agenda> VloListAgenda { get; set; }

        public bool updatedCustomer { get; set; }
    }
}
