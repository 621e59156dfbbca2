using System.Collections.Generic;

using ebank.Models.Base;

namespace ebank.Models.Response
{
    public class CustomerBenefitHistoryAppResponse
    {
        public ebank.Models.Base.BaseCallInfo SessionTag { get; set; }

        public List<PersonBenefit> PersonBenefits { get; set; }
    }
}
