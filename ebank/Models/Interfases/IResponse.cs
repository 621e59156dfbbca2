/*
 * Marks a response that carries a BaseCallInfo, the status object ShowMessageAsync reports.
 */
using ebank.Models.Base;

namespace ebank.Models.Interfases
{
    public interface IResponse
    {
        BaseCallInfo SessionTag { get; set; }
    }
}
