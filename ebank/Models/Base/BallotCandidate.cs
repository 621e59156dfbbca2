/*
 * Election ballot candidate that a voter can mark. Elected raises PropertyChanged on every
 * assignment, even when the value does not change, so bound check boxes and rows stay in step.
 * ChangeElectedCommand flips Elected from a tap. Identity, position link, order, profile text,
 * image URL and the blank-candidate flag are plain properties that do not notify.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace ebank.Models.Base
{
    public class BallotCandidate : INotifyPropertyChanged
    {
        private bool _Elected;

        public event PropertyChangedEventHandler PropertyChanged;

        public int EVOTE_ElectionProcessCandidate_Id { get; set; }
        public int EVOTE_ElectionProcessPosition_Id { get; set; }
        public string ElectionProcessCandidate_Name { get; set; }
        public string ElectionProcessCandidate_IdNumber { get; set; }
        public int ElectionProcessCandidate_Order { get; set; }
        public string ElectionProcessCandidate_Profile { get; set; }
        public bool IsBlankCandidate { get; set; }
        public string ImageUrl { get; set; }
        public ICommand ChangeElectedCommand { get; set; }

        /// <summary>
        /// The command captures this instance, so toggling always affects the candidate that built
        /// it. The public setter lets the command be replaced.
        /// </summary>
        public BallotCandidate()
        {
            // tapping the candidate's row marks or unmarks it, as its check box does
            ChangeElectedCommand = new Xamarin.Forms.Command(() => Elected = !Elected);
        }

        public bool Elected
        {
            get => _Elected;
            set
            {
                _Elected = value;
                OnPropertyChanged(nameof(Elected));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
