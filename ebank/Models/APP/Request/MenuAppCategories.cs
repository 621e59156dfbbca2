/*
 * Request naming one menu category by string, with SessionTag created in the constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class MenuAppRequest
    {
        public MenuAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public string Category { get; set; }
    }
}
