// Part of the Xamarin.Forms stand-in: GestureElement, an element (a Span) with gesture recognizers.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Xamarin.Forms
{
    public class GestureElement : Element
    {
        readonly ObservableCollection<IGestureRecognizer> _gestureRecognizers = new ObservableCollection<IGestureRecognizer>();

        public GestureElement()
        {
            _gestureRecognizers.CollectionChanged += OnGestureRecognizersChanged;
        }

        public IList<IGestureRecognizer> GestureRecognizers => _gestureRecognizers;

        /// <summary>
        /// Unlike Xamarin.Forms, which throws for recognizers other than tap and click here, this
        /// stub accepts any kind.
        /// </summary>
        void OnGestureRecognizersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var old in e.OldItems)
                {
                    RemoveInternalChild(old as Element);
                }
            }
            if (e.NewItems != null)
            {
                foreach (var added in e.NewItems)
                {
                    AddInternalChild(added as Element);
                }
            }
        }
    }
}
