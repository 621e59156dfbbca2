/*
 * Holds one pending service-payment voucher row with its amounts, due date, period and lookup
 * data, plus a Selected flag that a bound list can toggle. Only Selected raises PropertyChanged;
 * every other property is a plain auto-property, so a view bound to them does not refresh when
 * they are reassigned.
 */
using System;
using System.ComponentModel;

namespace ebank.Models.Base
{
    public class ServicePaymentResponseItem : INotifyPropertyChanged
    {
        private bool _Selected;

        public event PropertyChangedEventHandler PropertyChanged;

        public Int64? ESRV_BNCR_PendingVoucherResponseItem_Id { get; set; }
        public decimal? BNCR_PendingVoucherResponseItem_TotalAmount { get; set; }
        public DateTime? ALTETEC_PendingVoucherResponseItem_DueDate { get; set; }
        public string ALTETEC_PendingVoucherResponseItem_ServiceValue { get; set; }
        public decimal? ALTETEC_PendingVoucherResponseItem_TotalAmount { get; set; }
        public string ALTETEC_PendingVoucherResponseItem_VoucherPeriod { get; set; }
        public int ESRV_ServicePaymentDefinition_Id { get; set; }
        public int ESRV_ServicePaymentDefinitionLookupKey_Id { get; set; }
        public string LookupValue { get; set; }
        public string ProgrammingAlias { get; set; }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public bool Selected
        {
            get => _Selected;
            set
            {
                _Selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
