/*
 * Describes a customer update campaign. It holds a name, start and end dates, mode and status with
 * their display names, a days-since-last-update count, section visibility flags, and whether the
 * customer is active.
 */
using System;

namespace ebank.Models.Base
{
    public class CustomerUpdateCampaignDefinition
    {
        public int? EBANK_CustomerUpdateCampaignDefinition_Id { get; set; }

        public string CustomerUpdateCampaignDefinition_Name { get; set; }

        public DateTime? CustomerUpdateCampaignDefinition_StartDate { get; set; }

        public DateTime? CustomerUpdateCampaignDefinition_EndDate { get; set; }

        public string CustomerUpdateCampaignDefinition_Mode { get; set; }

        public string CustomerUpdateCampaignDefinition_ModeName { get; set; }

        public int? CustomerUpdateCampaignDefinition_DaysSinceLastUpdate { get; set; }

        /// <summary>
        /// Section flags are nullable ints, so null, 0 and other values each need handling.
        /// </summary>
        public int? CustomerUpdateCampaignDefinition_ShowAddressSection { get; set; }

        public int? CustomerUpdateCampaignDefinition_ShowBeneficiarySection { get; set; }

        public int? CustomerUpdateCampaignDefinition_ShowPersonalSection { get; set; }

        public int? CustomerUpdateCampaignDefinition_ShowChildrenSection { get; set; }

        public string CustomerUpdateCampaignDefinition_Obs { get; set; }

        public string CustomerUpdateCampaignDefinition_Status { get; set; }

        public string CustomerUpdateCampaignDefinition_StatusName { get; set; }

        /// <summary>
        /// A plain bool, unlike the other flags, so it reads false when unset.
        /// </summary>
        public bool CustomerActive { get; set; }
    }
}
