using System.Collections.Generic;

namespace ebank.Models.Base
{
    public class BaseCallInfo
    {
        public BaseCallInfo()
        {
            Validations = new List<string>();
        }
        public bool IsSuccessFull { get; set; }
        public string Message { get; set; }
        public int AppVersionID { get; set; }
        public int CustomerID { get; set; }
        public string Token { get; set; }
        public List<string> Validations { get; set; }
    }
}
