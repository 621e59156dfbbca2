/*
 * Generic request carrying only a SessionTag, created in the constructor, and an optional integer
 * ID.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class BaseRequest
    {
        public BaseRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public int? ID { get; set; }
    }
}
