/*
 * One recorded answer tying survey, question, answer choice and respondent ids to the answer text;
 * a list of these travels in SurveyAppRequest.RunAnswers.
 */
using System;

namespace ebank.Models.Base
{
    public class SurveyRunAnswers
    {
        public Int32? SRVY_SurveyDefinition_Id { get; set; }
        public Int32? SRVY_SurveyQuestion_Id { get; set; }
        public Int32? SRVY_SurveyQuestionAnswer_Id { get; set; }
        public Int32? SRVY_SurveyRunRespondent_Id { get; set; }
        public string SurveyRunAnswers_Text { get; set; }
    }
}
