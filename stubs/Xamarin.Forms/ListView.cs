// Part of the Xamarin.Forms stand-in: ListView, a cell per item of ItemsSource (NotifyRowTapped(n) is the user tapping row n).
using System;
using System.Collections;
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

        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);

        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);

        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);

        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);

        public static readonly BindableProperty RefreshControlColorProperty = BindableProperty.Create(nameof(RefreshControlColor), typeof(Color), typeof(ListView),
            Color.Default);

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsChanged());

        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsChanged());

        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsChanged());

        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsChanged());

        public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create(nameof(IsGroupingEnabled), typeof(bool), typeof(ListView), false,
            propertyChanged: (b, o, n) => ((ListView)b).OnItemsChanged());

        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(ListView),
            null, propertyChanged: (b, o, n) => ((ListView)b).OnItemsChanged());

        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility),
            typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);

        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility),
            typeof(ScrollBarVisibility), typeof(ListView), ScrollBarVisibility.Default);

        readonly List<Row> _rows = new List<Row>();
        BindingBase _groupDisplayBinding;

        public ListView()
        {
        }

        public ListView(ListViewCachingStrategy cachingStrategy)
        {
            CachingStrategy = cachingStrategy;
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public event EventHandler Refreshing;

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

        public Color SeparatorColor
        {
            get => (Color)GetValue(SeparatorColorProperty);
            set => SetValue(SeparatorColorProperty, value);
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

        public Color RefreshControlColor
        {
            get => (Color)GetValue(RefreshControlColorProperty);
            set => SetValue(RefreshControlColorProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public object Footer
        {
            get => GetValue(FooterProperty);
            set => SetValue(FooterProperty, value);
        }

        public DataTemplate FooterTemplate
        {
            get => (DataTemplate)GetValue(FooterTemplateProperty);
            set => SetValue(FooterTemplateProperty, value);
        }

        public bool IsGroupingEnabled
        {
            get => (bool)GetValue(IsGroupingEnabledProperty);
            set => SetValue(IsGroupingEnabledProperty, value);
        }

        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }

        public BindingBase GroupDisplayBinding
        {
            get => _groupDisplayBinding;
            set
            {
                _groupDisplayBinding = value;
                OnItemsChanged();
            }
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            set => SetValue(HorizontalScrollBarVisibilityProperty, value);
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }

        // The cells of the items, in order (group header cells excluded); row n of NotifyRowTapped.
        public IReadOnlyList<Cell> ItemCells => _rows.Select(r => r.Cell).ToList();

        // The user taps row n: it becomes the selected item (ItemSelected), the cell is tapped, ItemTapped is raised.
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
            row.Cell.OnTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(row.Group, row.Item, index));
        }

        public void BeginRefresh()
        {
            IsRefreshing = true;
            var command = RefreshCommand;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
            Refreshing?.Invoke(this, EventArgs.Empty);
        }

        public void EndRefresh()
        {
            IsRefreshing = false;
        }

        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        public void ScrollTo(object item, object group, ScrollToPosition position, bool animated)
        {
        }

        internal override void OnItemsChanged()
        {
            ClearLogicalChildren();
            _rows.Clear();
            var header = Realize(Header, HeaderTemplate);
            if (header != null)
            {
                AddLogicalChild(header);
            }
            var source = ItemsSource;
            var groups = new List<object>();
            if (source != null)
            {
                if (IsGroupingEnabled)
                {
                    foreach (var group in source)
                    {
                        groups.Add(group);
                        AddLogicalChild(CreateGroupHeader(group));
                        if (group is IEnumerable items)
                        {
                            foreach (var item in items)
                            {
                                AddRow(group, item);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var item in source)
                    {
                        AddRow(null, item);
                    }
                }
            }
            Watcher.Watch(source, groups);
            var footer = Realize(Footer, FooterTemplate);
            if (footer != null)
            {
                AddLogicalChild(footer);
            }
        }

        void AddRow(object group, object item)
        {
            var cell = CreateCell(item, ItemTemplate);
            _rows.Add(new Row { Group = group, Item = item, Cell = cell });
            AddLogicalChild(cell);
        }

        Cell CreateCell(object item, DataTemplate template)
        {
            var content = DataTemplate.Resolve(template, item, this)?.CreateContent();
            var cell = content as Cell ?? (content is View view ? new ViewCell { View = view } : new TextCell { Text = item?.ToString() });
            cell.BindingContext = item;
            return cell;
        }

        Cell CreateGroupHeader(object group)
        {
            if (GroupHeaderTemplate != null)
            {
                return CreateCell(group, GroupHeaderTemplate);
            }
            var cell = new TextCell { BindingContext = group };
            if (_groupDisplayBinding != null)
            {
                cell.SetBinding(TextCell.TextProperty, _groupDisplayBinding);
            }
            else
            {
                cell.Text = group?.ToString();
            }
            return cell;
        }

        Element Realize(object content, DataTemplate template)
        {
            if (content is View view)
            {
                return view;
            }
            if (content != null && template != null && DataTemplate.Resolve(template, content, this)?.CreateContent() is View templated)
            {
                templated.BindingContext = content;
                return templated;
            }
            return null;
        }

        void OnSelectedItemChanged(object item)
        {
            int index = _rows.FindIndex(r => Equals(r.Item, item));
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
        }

        sealed class Row
        {
            public object Group;
            public object Item;
            public Cell Cell;
        }
    }
}
