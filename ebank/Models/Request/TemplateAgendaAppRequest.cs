/*
 * Carries only a SessionTag, created in the constructor, so the call needs no other input.
 */
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class TemplateAgendaAppRequest
    {
        public TemplateAgendaAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
    }
}
