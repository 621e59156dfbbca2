/*
 * Pairs a list of category types with one selected entry; nothing here ties the two together.
 */
using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class CommercialCategoryDataNavigation
    {
        public List<CommercialAgreementCategoryType> Items { get; set; }

        public CommercialAgreementCategoryType SelectedItem { get; set; }
    }
}
