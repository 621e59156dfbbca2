/*
 * Response with the IsLastVersionAccomplish flag, the terms info object and the terms text as a
 * plain string.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class TermAndConditionsAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public bool IsLastVersionAccomplish { get; set; }
        public TermAndConditionsInfo TermAndConditions { get; set; }
        public string TermAndConditionsText { get; set; }
    }
}
