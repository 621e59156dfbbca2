/*
 * Response listing commercial agreements and their category types, with the SessionTag of the
 * call.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;
using System.Collections.Generic;

namespace ebank.Models.Response
{
    public class CommercialAgreementAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public List<CommercialAgreement> Agreements { get; set; }

        public List<CommercialAgreementCategoryType> Categories { get; set; }
    }
}
