/*
 * Request naming one news item by integer id. It has the same shape as BusinessNewsRequest.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class NewsAppRequest
    {
        public NewsAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int News_Id { get; set; }
    }
}
