/*
 * Response carrying one customer update campaign definition together with the SessionTag.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class CustomerUpdateCampaignAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }

        public CustomerUpdateCampaignDefinition CustomerUpdateCampaignData { get; set; }
    }
}
