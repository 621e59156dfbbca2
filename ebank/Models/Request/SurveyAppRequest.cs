/*
 * Submits the answers for one survey definition; the constructor creates SessionTag, while
 * RunAnswers stays null until assigned.
 */
using System.Collections.Generic;
using ebank.Models.Base;

namespace ebank.Models.Request
{
    public class SurveyAppRequest
    {
        public SurveyAppRequest()
        {
            SessionTag = new BaseCallInfo();
        }
        public BaseCallInfo SessionTag { get; set; }
        public int SurveyDefinition_Id { get; set; }
        public List<SurveyRunAnswers> RunAnswers { get; set; }
    }
}
