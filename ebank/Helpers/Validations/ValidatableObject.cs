/*
 * Bindable wrapper that pairs a value with its validation rules. Validate runs every rule against
 * Value, gathers the messages of the failing rules into Errors and sets IsValid. Value, IsValid
 * and Errors raise PropertyChanged only when they change. Setting Value does not revalidate, so
 * Validate must be called to refresh Errors.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ebank.Helpers.Validations
{
    public class ValidatableObject<T> : INotifyPropertyChanged
    {
        T _value;
        bool _isValid = true;
        List<string> _errors = new List<string>();

        public event PropertyChangedEventHandler PropertyChanged;

        public List<IValidationRule<T>> Validations { get; set; } = new List<IValidationRule<T>>();

        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        public List<string> Errors
        {
            get => _errors;
            set => SetProperty(ref _errors, value);
        }

        public bool Validate()
        {
            // A new list is assigned on each call. SetProperty compares lists by reference, so
            // Errors always notifies, even when the messages are the same.
            Errors = Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage).ToList();
            IsValid = Errors.Count == 0;
            return IsValid;
        }

        public override string ToString()
        {
            return Value?.ToString();
        }

        void SetProperty<TField>(ref TField field, TField value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TField>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
