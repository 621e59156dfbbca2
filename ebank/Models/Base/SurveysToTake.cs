/*
 * A survey the user can take, with its id, name and optional start and finish dates.
 */
using System;

namespace ebank.Models.Base
{
    public class SurveysToTake
    {
        public Int32? SRVY_SurveyDefinition_Id { get; set; }
        public string SurveyDefinition_Name { get; set; }
        public DateTime? SurveyDefinition_DateStart { get; set; }
        public DateTime? SurveyDefinition_DateFinish { get; set; }
    }
}
