/*
 * A customer's saved recurring service payment: service and lookup key IDs, the looked-up value,
 * alias, service and company names, key label and processing alias. Only Selected raises
 * PropertyChanged, so changes to the other fields after binding are not shown.
 */
using System;
using System.ComponentModel;

namespace ebank.Models.Base
{
    public class ServicePaymentRecurringByCustomer : INotifyPropertyChanged
    {
        private bool _Selected;

        public event PropertyChangedEventHandler PropertyChanged;

        public Int32? ESRV_ServicePaymentDefinition_Id_Id { get; set; }
        public Int32? ESRV_ServicePaymentDefinitionLookupKey_Id { get; set; }
        public string ServicePaymentRecurringByCustomer_LookupValue { get; set; }
        public string ServicePaymentRecurringByCustomer_Alias { get; set; }
        public string ServicePaymentDefinition_Name { get; set; }
        public string ServicePaymentCompany_Name { get; set; }
        public string LookupKey_CustomerLabel { get; set; }
        public string ServicePaymentProcessingEntity_ProgrammingAlias { get; set; }

        public bool Selected
        {
            get => _Selected;
            set
            {
                // There is no equality check, so assigning the current value still notifies, which
                // keeps bound check boxes in step.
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
