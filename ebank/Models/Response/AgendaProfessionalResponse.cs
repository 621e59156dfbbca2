/*
 * Response carrying the list of agenda professionals and the SessionTag from the call.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class AgendaProfessionalResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<AgendaProfessional> VloListProfessional { get; set; }
    }
}
