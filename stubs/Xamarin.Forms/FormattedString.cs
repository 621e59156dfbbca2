// Part of the Xamarin.Forms stand-in: FormattedString, spans of text (its ToString() is the whole text).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    /// <summary>
    /// Unlike Xamarin.Forms, this stub declares no conversions between string and FormattedString.
    /// </summary>
    [ContentProperty("Spans")]
    public class FormattedString : Element
    {
        readonly ObservableCollection<Span> _spans = new ObservableCollection<Span>();

        public FormattedString()
        {
            _spans.CollectionChanged += OnSpansChanged;
        }

        public IList<Span> Spans => _spans;

        public override string ToString()
        {
            return string.Concat(_spans.Select(s => s.Text));
        }

        void OnSpansChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Span old in e.OldItems)
                {
                    RemoveInternalChild(old);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Span added in e.NewItems)
                {
                    AddInternalChild(added);
                }
            }
        }
    }
}
