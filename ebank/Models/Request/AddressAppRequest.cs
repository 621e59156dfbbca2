/*
 * Request pairing an AddressAction with the address item it applies to. The constructor creates
 * SessionTag, but Item starts null.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class AddressAppRequest 
    {
        public AddressAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public AddressAction Action { get; set; }
        public AddressItem Item { get; set; }
    }
}
