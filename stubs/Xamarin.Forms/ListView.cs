// Part of the Xamarin.Forms stand-in: ListView, a cell per item of ItemsSource (NotifyRowTapped(n) is the user tapping row n).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class ListView : ItemsView<Cell>
    {
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);

        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null,
            BindingMode.OneWayToSource, coerceValue: (b, v) => ((ListView)b).SelectionMode == ListViewSelectionMode.None ? null : v,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView),
            ListViewSelectionMode.Single);

        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility),
            typeof(ListView), SeparatorVisibility.Default);

        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);

        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);

        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsChanged());

        readonly List<Row> _rows = new List<Row>();

        public ListView()
        {
        }

        public ListView(ListViewCachingStrategy cachingStrategy)
        {
            CachingStrategy = cachingStrategy;
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public ListViewCachingStrategy CachingStrategy { get; set; }

        public bool HasUnevenRows
        {
            get => (bool)GetValue(HasUnevenRowsProperty);
            set => SetValue(HasUnevenRowsProperty, value);
        }

        public int RowHeight
        {
            get => (int)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ListViewSelectionMode SelectionMode
        {
            get => (ListViewSelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public SeparatorVisibility SeparatorVisibility
        {
            get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty);
            set => SetValue(SeparatorVisibilityProperty, value);
        }

        public bool IsPullToRefreshEnabled
        {
            get => (bool)GetValue(IsPullToRefreshEnabledProperty);
            set => SetValue(IsPullToRefreshEnabledProperty, value);
        }

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        // The cells of the items, in order; row n of NotifyRowTapped.
        public IReadOnlyList<Cell> ItemCells => _rows.Select(r => r.Cell).ToList();

        // The user taps row n: it becomes the selected item (ItemSelected), ItemTapped is raised.
        public void NotifyRowTapped(int index)
        {
            if (index < 0 || index >= _rows.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            var row = _rows[index];
            if (SelectionMode != ListViewSelectionMode.None)
            {
                SetValue(SelectedItemProperty, row.Item);
            }
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(row.Item));
        }

        /// <summary>
        /// Does nothing in this stub; in Xamarin.Forms, ListView.ScrollTo raises ScrollToRequested
        /// so that the platform renderer scrolls to the item.
        /// </summary>
        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        /// <summary>
        /// This stub builds a cell for every item at once; Xamarin.Forms ListView creates cells on
        /// demand through its templated items list as the platform asks for rows.
        /// </summary>
        internal override void OnItemsChanged()
        {
            ClearLogicalChildren();
            _rows.Clear();
            var header = Realize(Header);
            if (header != null)
            {
                AddLogicalChild(header);
            }
            var source = ItemsSource;
            if (source != null)
            {
                foreach (var item in source)
                {
                    AddRow(item);
                }
            }
            Watcher.Watch(source);
        }

        void AddRow(object item)
        {
            var cell = CreateCell(item, ItemTemplate);
            _rows.Add(new Row { Item = item, Cell = cell });
            AddLogicalChild(cell);
        }

        Cell CreateCell(object item, DataTemplate template)
        {
            var content = DataTemplate.Resolve(template, item, this)?.CreateContent();
            var cell = content as Cell ?? (content is View view ? new ViewCell { View = view } : new TextCell { Text = item?.ToString() });
            cell.BindingContext = item;
            return cell;
        }

        /// <summary>
        /// Only a header that is a View is shown, because this stub has no HeaderTemplate;
        /// Xamarin.Forms ListView uses HeaderTemplate to build a view from any other header object.
        /// </summary>
        Element Realize(object content)
        {
            if (content is View view)
            {
                return view;
            }
            return null;
        }

        void OnSelectedItemChanged(object item)
        {
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item));
        }

        sealed class Row
        {
            public object Item;
            public Cell Cell;
        }
    }
}
