/*
 * Response listing external links in DataExternalLinks, with SessionTag and the list null until
 * assigned.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class ExternalLinkResponse: IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<ExternalLink> DataExternalLinks { get; set; }
    }
}
