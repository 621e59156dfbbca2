/*
 * Plain data holder for a category type entry: id, code, name, notes and status, plus the id and
 * name of a parent entry kept side by side.
 */
namespace ebank.Models.Base
{
    public class CommercialAgreementCategoryType
    {
        public int? EBANK_CommercialAgreementCategoryType_Id { get; set; }

        public string CommercialAgreementCategoryType_Code { get; set; }

        public string CommercialAgreementCategoryType_Name { get; set; }

        /// <summary>
        /// Nullable, so an entry without a parent leaves this null rather than 0.
        /// </summary>
        public int? CommercialAgreementCategoryType_ParentId { get; set; }

        public string CommercialAgreementCategoryType_ParentName { get; set; }

        public string CommercialAgreementCategoryType_Obs { get; set; }

        public int? CommercialAgreementCategoryType_Status { get; set; }
    }
}
