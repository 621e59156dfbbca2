/*
 * Request naming a customer and an optional campaign definition id, with SessionTag created in the
 * constructor.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class CustomerUpdateCampaignAppRequest
    {
        public CustomerUpdateCampaignAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int Cust_Customer_Id { get; set; }
        public int? EBANK_CustomerUpdateCampaignDefinition_Id { get; set; }
    }
}
