// Part of the Xamarin.Forms stand-in: ResourceDictionary, keyed resources with merged dictionaries and implicit styles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.StyleSheets;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();
        readonly ObservableCollection<ResourceDictionary> _merged = new ObservableCollection<ResourceDictionary>();
        readonly List<StyleSheet> _styleSheets = new List<StyleSheet>();

        public ResourceDictionary()
        {
            _merged.CollectionChanged += OnMergedChanged;
        }

        internal static bool HasImplicitStyles { get; private set; }

        internal event EventHandler ValuesChanged;

        // Set by the XAML loader (which also loads and merges the dictionary it names).
        public Uri Source { get; set; }

        public ICollection<ResourceDictionary> MergedDictionaries => _merged;

        public int Count => _inner.Count;

        public bool IsReadOnly => false;

        public ICollection<string> Keys => _inner.Keys;

        public ICollection<object> Values => _inner.Values;

        public object this[string index]
        {
            get
            {
                if (TryGetValue(index, out var value))
                {
                    return value;
                }
                throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
            }
            set
            {
                _inner[index] = value;
                NoteImplicitStyle(index, value);
                OnValuesChanged();
            }
        }

        public void Add(string key, object value)
        {
            if (_inner.ContainsKey(key))
            {
                throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            }
            _inner.Add(key, value);
            NoteImplicitStyle(key, value);
            OnValuesChanged();
        }

        public void Add(Style style)
        {
            if (style.TargetType == null)
            {
                throw new ArgumentException("An implicit style needs a TargetType.");
            }
            // The indexer replaces an earlier implicit style for the same type here; Xamarin.Forms
            // adds by key and throws on the duplicate.
            this[style.TargetType.FullName] = style;
        }

        public void Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        public bool ContainsKey(string key)
        {
            return _inner.ContainsKey(key) || _merged.Any(d => d.ContainsKey(key));
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            return ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        }

        public bool TryGetValue(string key, out object value)
        {
            if (_inner.TryGetValue(key, out value))
            {
                return true;
            }
            for (int i = _merged.Count - 1; i >= 0; i--)
            {
                if (_merged[i].TryGetValue(key, out value))
                {
                    return true;
                }
            }
            value = null;
            return false;
        }

        public bool Remove(string key)
        {
            bool removed = _inner.Remove(key);
            if (removed)
            {
                OnValuesChanged();
            }
            return removed;
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            return Remove(item.Key);
        }

        public void Clear()
        {
            _inner.Clear();
            OnValuesChanged();
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _inner.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void OnMergedChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ResourceDictionary old in e.OldItems)
                {
                    old.ValuesChanged -= OnMergedValuesChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (ResourceDictionary added in e.NewItems)
                {
                    added.ValuesChanged += OnMergedValuesChanged;
                }
            }
            OnValuesChanged();
        }

        void OnMergedValuesChanged(object sender, EventArgs e)
        {
            OnValuesChanged();
        }

        void OnValuesChanged()
        {
            ValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        static void NoteImplicitStyle(string key, object value)
        {
            if (value is Style style && style.TargetType != null && key == style.TargetType.FullName)
            {
                HasImplicitStyles = true;
            }
        }
    }
}
