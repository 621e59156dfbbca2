// Part of the Xamarin.Forms stand-in: Picker (set SelectedIndex or SelectedItem to pick; Items holds the shown texts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), Color.Default);

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null, propertyChanged: (b, o, n) => ((Picker)b).OnItemsSourceChanged((IList)o, (IList)n));

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay, coerceValue: (b, v) => ((Picker)b).CoerceIndex((int)v), propertyChanged: (b, o, n) => ((Picker)b).OnSelectedIndexChanged());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Picker)b).OnSelectedItemChanged(n));

        public event EventHandler SelectedIndexChanged;

        readonly ObservableCollection<string> _items = new ObservableCollection<string>();
        BindingBase _itemDisplayBinding;
        bool _updatingItems;

        public Picker()
        {
            _items.CollectionChanged += OnItemsChanged;
            Focused += (sender, e) => ResetItemsIfChanged();
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Items stays writable while ItemsSource is set, unlike Xamarin.Forms, which throws on any
        /// change to Items in that state.
        /// </summary>
        public IList<string> Items => _items;

        public BindingBase ItemDisplayBinding
        {
            get => _itemDisplayBinding;
            set
            {
                _itemDisplayBinding = value;
                ResetItems();
            }
        }

        void OnItemsSourceChanged(IList oldSource, IList newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotifier)
            {
                oldNotifier.CollectionChanged -= OnItemsSourceCollectionChanged;
            }
            if (newSource is INotifyCollectionChanged newNotifier)
            {
                newNotifier.CollectionChanged += OnItemsSourceCollectionChanged;
            }
            // A replaced items source clears the selection, as in Xamarin.Forms.
            SelectedIndex = -1;
            ResetItems();
        }

        void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ResetItems();
        }

        void ResetItems()
        {
            if (ItemsSource == null)
            {
                // Setting ItemsSource to null leaves the old texts in Items in this stub;
                // Xamarin.Forms clears Items then.
                return;
            }
            _updatingItems = true;
            try
            {
                _items.Clear();
                // A snapshot: the view model may still be changing a plain list on its thread when the binding lands here.
                foreach (var item in Snapshot(ItemsSource))
                {
                    _items.Add(GetDisplayText(item));
                }
            }
            finally
            {
                _updatingItems = false;
            }
            if (SelectedItem != null && ItemsSource.Contains(SelectedItem))
            {
                SelectedIndex = ItemsSource.IndexOf(SelectedItem);
            }
            else
            {
                SelectedIndex = CoerceIndexValue(SelectedIndex);
                UpdateSelectedItem();
            }
        }

        // The user opens the picker: it lists a plain list as it is now (its view model may have changed it since it was bound).
        void ResetItemsIfChanged()
        {
            if (ItemsSource != null && !(ItemsSource is INotifyCollectionChanged) && !Snapshot(ItemsSource).Select(GetDisplayText).SequenceEqual(_items))
            {
                ResetItems();
            }
        }

        static List<object> Snapshot(IList source)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return source.Cast<object>().ToList();
                }
                catch (InvalidOperationException) when (attempt < 100)
                {
                    System.Threading.Thread.Sleep(1);
                }
            }
        }

        string GetDisplayText(object item)
        {
            if (_itemDisplayBinding == null || item == null)
            {
                return item?.ToString();
            }
            var evaluator = new DisplayEvaluator { BindingContext = item };
            evaluator.SetBinding(DisplayEvaluator.ValueProperty, _itemDisplayBinding);
            return evaluator.GetValue(DisplayEvaluator.ValueProperty)?.ToString();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_updatingItems)
            {
                return;
            }
            SelectedIndex = CoerceIndexValue(SelectedIndex);
            UpdateSelectedItem();
        }

        object CoerceIndex(int value)
        {
            return CoerceIndexValue(value);
        }

        int CoerceIndexValue(int value)
        {
            int count = ItemsSource?.Count ?? _items.Count;
            return value < -1 ? -1 : (value >= count ? count - 1 : value);
        }

        void OnSelectedIndexChanged()
        {
            UpdateSelectedItem();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void UpdateSelectedItem()
        {
            int index = SelectedIndex;
            if (index < 0)
            {
                SelectedItem = null;
            }
            else if (ItemsSource != null)
            {
                SelectedItem = index < ItemsSource.Count ? ItemsSource[index] : null;
            }
            else
            {
                SelectedItem = index < _items.Count ? _items[index] : null;
            }
        }

        void OnSelectedItemChanged(object item)
        {
            if (ItemsSource != null)
            {
                SelectedIndex = item == null ? -1 : ItemsSource.IndexOf(item);
            }
            else
            {
                SelectedIndex = item == null ? -1 : _items.IndexOf(item as string);
            }
        }

        sealed class DisplayEvaluator : BindableObject
        {
            public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(DisplayEvaluator), null);
        }
    }
}
