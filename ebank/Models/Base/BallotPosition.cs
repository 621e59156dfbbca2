/*
 * Ballot position with its candidates, selection minimum, number to elect, election order and
 * voter section. IsNull raises PropertyChanged on every set. The other properties do not notify,
 * so changes to them after binding are not shown.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ebank.Models.Base
{
    public class BallotPosition : INotifyPropertyChanged
    {
        private bool _IsNull;

        public event PropertyChangedEventHandler PropertyChanged;

        public int EVOTE_ElectionProcessPosition_Id { get; set; }
        public int EVOTE_ElectionProcessDefinition_Id { get; set; }
        public string ElectionProcessPosition_Description { get; set; }
        public int ElectionProcessPosition_ElectionOrder { get; set; }
        public int ElectionProcessPosition_MinimumSelectionAllowed { get; set; }
        public int ElectionProcessPosition_NumberOfCandidatesToBeElected { get; set; }
        public int EVOTE_VoterSection_Id { get; set; }
        public string VoterSection_Name { get; set; }
        /// <summary>
        /// ObservableCollection reports added and removed candidates, but assigning a new
        /// collection raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<BallotCandidate> Candidates { get; set; }

        public bool IsNull
        {
            get => _IsNull;
            set
            {
                _IsNull = value;
                OnPropertyChanged(nameof(IsNull));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
