/*
 * Response holding the person benefit history list and the SessionTag of the call.
 */
using System.Collections.Generic;

using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CustomerBenefitHistoryAppResponse : IResponse
    {
        public ebank.Models.Base.BaseCallInfo SessionTag { get; set; }

        public List<PersonBenefit> PersonBenefits { get; set; }
    }
}
