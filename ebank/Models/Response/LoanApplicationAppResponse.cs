/*
 * Response returning a loan application, its additional info and a list of credit rule
 * evaluations. It mirrors the two nested objects in LoanApplicationAppRequest.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class LoanApplicationAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public LoanApplicationItem LOANA_LoanApplication { get; set; }
        public LoanApplicationAdditionalInfo LOANA_LoanApplicationAdditionalInfo { get; set; }
        public List<LoanApplicationCreditRuleEvaluation> LOANA_LoanApplicationCreditRuleEvaluationList { get; set; }
    }
}
