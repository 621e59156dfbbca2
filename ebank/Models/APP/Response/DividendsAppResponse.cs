/*
 * Response carrying dividend processes, the monthly distribution detail and general info. It has
 * no constructor, so SessionTag starts null.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class DividendsAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<CustomerDividends> DividendsProcess { get; set; }
        public List<DividendsMonthlyDistribution> CustomerDividendsDetail { get; set; }
        public DividendsGeneralInfo GeneralInfo { get; set; }
    }
}
