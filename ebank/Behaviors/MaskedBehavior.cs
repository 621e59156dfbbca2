/*
 * Applies a fixed-format mask to an Entry as the user types. Each 'X' in the mask is a free
 * position; every other character is a literal that is inserted at its index when the text there
 * differs. Text longer than the mask is cut to its length.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ebank.Behaviors
{
    public class MaskedBehavior : Behavior<Entry>
    {
        const char Placeholder = 'X';

        string _mask = string.Empty;
        IDictionary<int, char> _literals = new Dictionary<int, char>();

        public string Mask
        {
            get => _mask;
            set
            {
                // Setting Mask rebuilds the literal table; null counts as no mask, which leaves
                // text untouched.
                _mask = value ?? string.Empty;
                _literals = new Dictionary<int, char>();
                for (var i = 0; i < _mask.Length; i++)
                {
                    if (_mask[i] != Placeholder)
                    {
                        _literals.Add(i, _mask[i]);
                    }
                }
            }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnEntryTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            var text = entry.Text;
            if (string.IsNullOrEmpty(text) || _mask.Length == 0)
            {
                return;
            }
            // Example with mask "XXXX-XXXX": typing "12345" gives "1234-5", since index 4 holds
            // '5' instead of '-'.
            foreach (var literal in _literals)
            {
                if (text.Length > literal.Key && text[literal.Key] != literal.Value)
                {
                    text = text.Insert(literal.Key, literal.Value.ToString());
                }
            }
            if (text.Length > _mask.Length)
            {
                text = text.Substring(0, _mask.Length);
            }
            // Writing Text raises TextChanged again, so assigning only on a difference lets that
            // pass end without another change once the text is stable.
            if (entry.Text != text)
            {
                entry.Text = text;
            }
        }
    }
}
