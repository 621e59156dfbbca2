/*
 * Identifies a survey by its nullable id and its display name.
 */
using System;

namespace ebank.Models.Base
{
    public class SurveyDefinition
    {
        public Int32? SRVY_SurveyDefinition_Id { get; set; }
        public string SurveyDefinition_Name { get; set; }
    }
}
