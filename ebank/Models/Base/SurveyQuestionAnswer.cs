/*
 * Models one answer choice and records what the respondent gave for it in SurveyRunAnswers_Text.
 * Checking the choice and picking a list value both write that same text, so whichever was set
 * last wins. Both raise PropertyChanged, while the computed image properties never do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ebank.Models.Base
{
    public class SurveyQuestionAnswer : INotifyPropertyChanged
    {
        private bool _IsItemChecked;
        private SurveyListValue _ListOfValueSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public Int32? SRVY_SurveyQuestionAnswer_Id { get; set; }
        public string SurveyQuestionAnswer_Label { get; set; }
        public string SurveyQuestionAnswer_Detail { get; set; }
        public Int32? SurveyQuestionAnswer_JumpToQuestion { get; set; }
        public string SurveyRunAnswers_Text { get; set; }
        public string ThumbnailImage { get; set; }
        public List<SurveyListValue> ListValues { get; set; }

        public bool IsImageVisible => !string.IsNullOrWhiteSpace(ThumbnailImage);

        /// <summary>
        /// 100 when ThumbnailImage has non-blank text, else 0, so an absent thumbnail takes no
        /// space.
        /// </summary>
        public double HeightForImage => IsImageVisible ? 100 : 0;

        public bool IsItemChecked
        {
            get => _IsItemChecked;
            set
            {
                _IsItemChecked = value;
                // Checking stores this answer's label as the answer text; unchecking clears it to
                // null.
                SurveyRunAnswers_Text = value ? SurveyQuestionAnswer_Label : null;
                OnPropertyChanged(nameof(IsItemChecked));
            }
        }

        public SurveyListValue ListOfValueSelected
        {
            get => _ListOfValueSelected;
            set
            {
                _ListOfValueSelected = value;
                // A null selection clears the answer text to null.
                SurveyRunAnswers_Text = value?.ListValues_Name;
                OnPropertyChanged(nameof(ListOfValueSelected));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
