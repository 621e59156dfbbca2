/*
 * Response holding the business news list along with the SessionTag of the call.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class BusinessNewsResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<BusinessNews> DataBusinessNews { get; set; }
    }
}
