/*
 * Response carrying the surveys to take, one survey definition's info and a question list, with
 * every member null until assigned.
 */
using System.Collections.Generic;
using ebank.Models.Base;
using ebank.Models.Interfases;

namespace ebank.Models.Response
{
    public class SurveyAppResponse : IResponse
    {
        public BaseCallInfo SessionTag { get; set; }
        public List<SurveysToTake> SurveyDefinitions { get; set; }
        public SurveyDefinition DefinitionInfo { get; set; }
        public List<SurveyQuestion> Questions { get; set; }
    }
}
