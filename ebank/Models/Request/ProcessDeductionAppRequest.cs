/*
 * Request naming one deduction process definition by integer id, with SessionTag created in the
 * constructor.
 */
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Request
{
    public class ProcessDeductionAppRequest
    {
        public ProcessDeductionAppRequest()
        {
            SessionTag = new BaseCallInfo();  
        }
        public BaseCallInfo SessionTag { get; set; }
        public int DEDU_ProcessDefinition_Id { get; set; }
    }
}
