// Part of the stand-in for the bank's core web service.
using Newtonsoft.Json.Linq;

namespace CoreService.Endpoints;

public static class SurveyEndpoints
{
    public static void Map(Router router)
    {
        router.Post("Survey/GetSurveyDefinition", c => new { SurveyDefinitions = Pending(c).Select(Header), Questions = new JArray() });
        router.Post("Survey/GetSurveyQuestions", Questions);
        router.Post("Survey/ProcessSurvey", Process);
    }

    private static IEnumerable<JObject> Pending(Call c)
    {
        var answered = c.Mine("AnsweredSurveys").Select(a => (int)a["SRVY_SurveyDefinition_Id"]).ToHashSet();
        return c.Catalog("Surveys").OfType<JObject>().Where(s => (DateTime)s["SurveyDefinition_DateStart"] <= c.Today && (DateTime)s["SurveyDefinition_DateFinish"] >= c.Today
            && !answered.Contains((int)s["SRVY_SurveyDefinition_Id"]));
    }

    private static JObject Header(JObject survey)
    {
        var copy = (JObject)survey.DeepClone();
        copy.Remove("Questions");
        return copy;
    }

    private static JObject Survey(Call c)
    {
        return Pending(c).FirstOrDefault(s => (int)s["SRVY_SurveyDefinition_Id"] == c.Int("SurveyDefinition_Id"))
            ?? throw new CoreFault("La encuesta no está disponible o ya la respondió.");
    }

    private static object Questions(Call c)
    {
        var survey = Survey(c);
        return new { SurveyDefinitions = new JArray(), DefinitionInfo = Header(survey), Questions = survey["Questions"] };
    }

    private static object Process(Call c)
    {
        var survey = Survey(c);
        var answers = c.Get("RunAnswers") as JArray ?? new JArray();
        bool Answered(int questionId) => answers.Any(a => (int?)a["SRVY_SurveyQuestion_Id"] == questionId
            && ((int?)a["SRVY_SurveyQuestionAnswer_Id"] > 0 || !string.IsNullOrWhiteSpace((string)a["SurveyRunAnswers_Text"])));
        var questions = survey["Questions"].OfType<JObject>().OrderBy(q => (int)q["SurveyQuestion_Order"]).ToList();
        var skipped = new HashSet<int>();
        foreach (var question in questions)
        {
            var chosen = question["ListAnswers"].FirstOrDefault(option => (int?)option["SurveyQuestionAnswer_JumpToQuestion"] > 0
                && answers.Any(a => (int?)a["SRVY_SurveyQuestionAnswer_Id"] == (int)option["SRVY_SurveyQuestionAnswer_Id"]));
            if (chosen != null)
            {
                var target = questions.FirstOrDefault(q => (int)q["SRVY_SurveyQuestion_Id"] == (int)chosen["SurveyQuestionAnswer_JumpToQuestion"]);
                foreach (var between in questions.Where(q => target != null && (int)q["SurveyQuestion_Order"] > (int)question["SurveyQuestion_Order"] && (int)q["SurveyQuestion_Order"] < (int)target["SurveyQuestion_Order"]))
                {
                    skipped.Add((int)between["SRVY_SurveyQuestion_Id"]);
                }
            }
        }
        var missing = questions.FirstOrDefault(q => (int?)q["SurveyQuestion_AnswerIsRequired"] == 1 && (string)q["SurveyQuestion_Type"] != "GROUP"
            && !skipped.Contains((int)q["SRVY_SurveyQuestion_Id"]) && !Answered((int)q["SRVY_SurveyQuestion_Id"]));
        if (missing != null)
        {
            throw new CoreFault($"Responda la pregunta: {missing["SurveyQuestion_Label"]}");
        }
        c.Mine("AnsweredSurveys").Add(new JObject { ["SRVY_SurveyDefinition_Id"] = survey["SRVY_SurveyDefinition_Id"], ["Date"] = c.Now, ["RunAnswers"] = answers.DeepClone() });
        c.Message = "Gracias por responder la encuesta.";
        return null;
    }
}
