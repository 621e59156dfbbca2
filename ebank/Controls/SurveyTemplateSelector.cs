/*
 * Picks a view for each survey question from its SurveyQuestion_Type, read by reflection. The type
 * is mapped to a control class name in ebank.Views.CustomControls, and a template is made for that
 * class. Templates are cached per control name, so each class is looked up once per selector
 * instance.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ebank.Controls
{
    public class SurveyTemplateSelector : DataTemplateSelector
    {
        const string ControlsNamespace = "ebank.Views.CustomControls.";

        readonly Dictionary<string, DataTemplate> _templates = new Dictionary<string, DataTemplate>();

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return GetTemplate(ControlNameFor(item));
        }

        static string ControlNameFor(object item)
        {
            var type = item?.GetType().GetProperty("SurveyQuestion_Type")?.GetValue(item) as string;
            // Type matching ignores case and surrounding spaces; null or unknown types get
            // SurveySimpleTextQuestion.
            switch (type?.Trim().ToUpperInvariant())
            {
                case "GROUP":
                    return "SurveyGroupQuestion";
                case "MULTIPLETEXT":
                    return "SurveyListOfValueQuestion";
                case "MULTIPLECHOICE":
                    var allowMany = item.GetType().GetProperty("SurveyQuestion_MCAllowMoreThanOneOption")?.GetValue(item);
                    // Multiple choice becomes SurveyMultipleChoiseQuestion only when the
                    // allow-more flag converts to 1 (a bool true does too); a missing flag counts
                    // as 0.
                    return Convert.ToInt32(allowMany ?? 0) == 1 ? "SurveyMultipleChoiseQuestion" : "SurveySingleChoiseQuestion";
                default:
                    return "SurveySimpleTextQuestion";
            }
        }

        DataTemplate GetTemplate(string controlName)
        {
            if (!_templates.TryGetValue(controlName, out var template))
            {
                var controlType = typeof(SurveyTemplateSelector).Assembly.GetType(ControlsNamespace + controlName);
                template = controlType != null
                    ? new DataTemplate(controlType)
                    : new DataTemplate(() => new Label { Text = controlName });
                _templates[controlName] = template;
            }
            return template;
        }
    }
}
