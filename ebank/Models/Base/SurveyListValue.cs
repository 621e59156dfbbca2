/*
 * One option of a pick list: a stored name and a display tag; the name becomes the answer text
 * when picked.
 */
namespace ebank.Models.Base
{
    public class SurveyListValue
    {
        public string ListValues_Name { get; set; }
        public string ListValues_DisplayTag { get; set; }
    }
}
