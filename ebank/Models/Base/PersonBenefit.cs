/*
 * Carries one benefit paid to a person in flattened form: person name and id number, benefit type,
 * amount, period, payment mode and bank account text, with status and notes. Every field is
 * nullable or a string, so any may be absent, and the separate year and month are not checked
 * against the full date.
 */
using System;

namespace ebank.Models.Base
{
    public class PersonBenefit
    {
        public Int64? PERS_PersonBenefit_Id { get; set; }
        public string PERS_Person_FullName { get; set; }
        public string Person_IdNumber { get; set; }
        public string PERS_BenefitType_Name{ get; set; }
        public string PersonBenefit_Detail { get; set; }
        public decimal? PersonBenefit_Amount { get; set; }
        public Int32? PersonBenefit_Year { get; set; }
        public Int32? PersonBenefit_Month { get; set; }
        public DateTime? PersonBenefit_Date { get; set; }
        public string PersonBenefit_Document { get; set; }
        public string DATA_PaymentMode_Name { get; set; }
        public string DATA_PaymentMode_ShortName { get; set; }
        public string BankingAccount_Number { get; set; }
        public string BankingAccount_Description { get; set; }
        public string PersonBenefit_Status { get; set; }
        public string PersonBenefit_Obs { get; set; }
        public Int32? Active { get; set; }
    }
}
