/*
 * Minimal IResponse carrying only the SessionTag, with no data of its own.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class BaseAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
    }
}
