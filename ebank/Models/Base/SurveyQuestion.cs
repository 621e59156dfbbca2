/*
 * Carries one survey question with its type, label, ordering and requirement flags, the answers it
 * offers, nested child questions, and commands a page can bind for taps. Questions form a tree
 * through ChildQuestions, and SurveyQuestion_ParentQuestion holds a parent's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ebank.Models.Base
{
    public class SurveyQuestion
    {
        public Int32? SRVY_SurveyQuestion_Id { get; set; }
        public Int32? SRVY_SurveyDefinition_Id { get; set; }
        public Int32? SurveyQuestion_ParentQuestion { get; set; }
        public Int32? SurveyQuestion_Order { get; set; }
        public string SurveyQuestion_Type { get; set; }
        public string SurveyQuestion_Label { get; set; }
        public string SurveyQuestion_Prefix { get; set; }
        public Int32? SurveyQuestion_AnswerIsRequired { get; set; }
        public int SurveyQuestion_MCAllowMoreThanOneOption { get; set; }
        public Int32? SurveyQuestion_MultiTextMutuallyExclusiveAnswer { get; set; }
        public string SurveyRunAnswers_Text { get; set; }
        public List<SurveyQuestionAnswer> ListAnswers { get; set; }
        public ObservableCollection<SurveyQuestion> ChildQuestions { get; set; }
        /// <summary>
        /// -1 is the Xamarin.Forms value for an unset height request, so the view sizes itself
        /// until code assigns a number.
        /// </summary>
        public double HeightRequest { get; set; } = -1;
        public double HeightListRequest { get; set; } = -1;
        /// <summary>
        /// Built from the id, e.g. id 7 gives "SurveyQuestion7"; a null id gives plain
        /// "SurveyQuestion".
        /// </summary>
        public string GroupName => string.Format("SurveyQuestion{0}", SRVY_SurveyQuestion_Id);
        public ICommand DetailTapCommand { get; set; }
        public ICommand DetailAnswerTapCommand { get; set; }
    }
}
