/*
 * Holds one credit rule's evaluation result for a loan application as nullable fields. A read-only
 * property turns the three-letter non-compliance action code into a Spanish display label.
 */
using System;

namespace ebank.Models.Base
{
    public class LoanApplicationCreditRuleEvaluation
    {
        public long? LOANA_LoanApplicationCreditRuleEvaluation_Id { get; set; }
        public long? LOANA_LoanApplication_Id { get; set; }
        public int? LOANA_LoanTypeCreditRule_Id { get; set; }
        public string LoanApplicationCreditRuleEvaluation_Name { get; set; }
        public string LoanApplicationCreditRuleEvaluation_NonComplianceAction { get; set; }
        public string LoanApplicationCreditRuleEvaluation_NonComplianceMessage { get; set; }
        public int? LoanApplicationCreditRuleEvaluation_IgnoreAuthorized { get; set; }
        public string LoanApplicationCreditRuleEvaluation_Obs { get; set; }
        public int? SEC_GrupoUsuarios_Id_ApproveNonComplianceRule { get; set; }
        public int? User_Create { get; set; }
        public DateTime? Date_Create { get; set; }
        public int? User_Change { get; set; }
        public DateTime? Date_Change { get; set; }
        public int? Active { get; set; }




        /// <summary>
        /// The code is compared case-sensitively. "RHZ", "INF" and "ANA" give their own labels,
        /// while null or any other code, such as "rhz", falls to "Otros". The label is worked out
        /// on each read, so changing the code field changes it at once.
        /// </summary>
        public string NonComplianceActionToString
        {
            get
            {
                switch(LoanApplicationCreditRuleEvaluation_NonComplianceAction)
                {
                    case "RHZ": return "Rechazada";
                    case "INF": return "Informativa";
                    case "ANA": return "Análisis";
                    default: return "Otros";
                }
            }
        }
    }
}
