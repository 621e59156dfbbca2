/*
 * Request selecting a statement period by Year and Month integers, with SessionTag created in the
 * constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class CustomerStatementAppRequest
    {
        public CustomerStatementAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
    }
}
