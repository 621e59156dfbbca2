// Part of the Xamarin.Forms stand-in: follows an items source through INotifyCollectionChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Xamarin.Forms
{
    internal sealed class CollectionWatcher
    {
        readonly Action _changed;
        readonly List<INotifyCollectionChanged> _watched = new List<INotifyCollectionChanged>();

        public CollectionWatcher(Action changed)
        {
            _changed = changed;
        }

        public void Watch(IEnumerable source)
        {
            foreach (var watched in _watched)
            {
                watched.CollectionChanged -= OnCollectionChanged;
            }
            _watched.Clear();
            Add(source);
        }

        void Add(object collection)
        {
            if (collection is INotifyCollectionChanged notifier && !_watched.Contains(notifier))
            {
                notifier.CollectionChanged += OnCollectionChanged;
                _watched.Add(notifier);
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(_changed);
                return;
            }
            _changed();
        }
    }
}
