// Part of the Xamarin.Forms stand-in: ItemsView, the base of CollectionView and CarouselView (a view per item, an empty view).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).OnItemsChanged());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).OnItemsChanged());

        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).OnItemsChanged());

        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.Create(nameof(EmptyViewTemplate), typeof(DataTemplate), typeof(ItemsView),
            null, propertyChanged: (b, o, n) => ((ItemsView)b).OnItemsChanged());

        public static readonly BindableProperty ItemsUpdatingScrollModeProperty = BindableProperty.Create(nameof(ItemsUpdatingScrollMode),
            typeof(ItemsUpdatingScrollMode), typeof(ItemsView), ItemsUpdatingScrollMode.KeepItemsInView);

        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility),
            typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);

        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility),
            typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);

        public static readonly BindableProperty RemainingItemsThresholdProperty = BindableProperty.Create(nameof(RemainingItemsThreshold), typeof(int),
            typeof(ItemsView), -1);

        public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = BindableProperty.Create(nameof(RemainingItemsThresholdReachedCommand),
            typeof(ICommand), typeof(ItemsView), null);

        readonly List<View> _itemViews = new List<View>();
        readonly List<object> _items = new List<object>();
        readonly CollectionWatcher _watcher;

        internal ItemsView()
        {
            _watcher = new CollectionWatcher(OnItemsChanged);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object EmptyView
        {
            get => GetValue(EmptyViewProperty);
            set => SetValue(EmptyViewProperty, value);
        }

        public DataTemplate EmptyViewTemplate
        {
            get => (DataTemplate)GetValue(EmptyViewTemplateProperty);
            set => SetValue(EmptyViewTemplateProperty, value);
        }

        public ItemsUpdatingScrollMode ItemsUpdatingScrollMode
        {
            get => (ItemsUpdatingScrollMode)GetValue(ItemsUpdatingScrollModeProperty);
            set => SetValue(ItemsUpdatingScrollModeProperty, value);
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

        public int RemainingItemsThreshold
        {
            get => (int)GetValue(RemainingItemsThresholdProperty);
            set => SetValue(RemainingItemsThresholdProperty, value);
        }

        public ICommand RemainingItemsThresholdReachedCommand
        {
            get => (ICommand)GetValue(RemainingItemsThresholdReachedCommandProperty);
            set => SetValue(RemainingItemsThresholdReachedCommandProperty, value);
        }

        // The realised views of the items, in order (headers, footers, group headers and the empty view excluded).
        public IReadOnlyList<View> ItemViews => _itemViews.ToList();

        internal IReadOnlyList<object> Items => _items;

        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
        }

        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
        }

        internal virtual void AddHeader()
        {
        }

        internal virtual void AddFooter()
        {
        }

        internal virtual bool IsGroupedSource => false;

        internal virtual DataTemplate GroupHeaderTemplateForRealize => null;

        internal virtual void OnItemsRealized()
        {
        }

        internal void OnItemsChanged()
        {
            ClearLogicalChildren();
            _itemViews.Clear();
            _items.Clear();
            AddHeader();
            var source = ItemsSource;
            var groups = new List<object>();
            if (source != null)
            {
                foreach (var entry in source)
                {
                    if (IsGroupedSource)
                    {
                        groups.Add(entry);
                        var header = RealizeContent(entry, GroupHeaderTemplateForRealize, false);
                        if (header != null)
                        {
                            AddLogicalChild(header);
                        }
                        if (entry is IEnumerable groupItems)
                        {
                            foreach (var item in groupItems)
                            {
                                AddItem(item);
                            }
                        }
                    }
                    else
                    {
                        AddItem(entry);
                    }
                }
            }
            _watcher.Watch(source, groups);
            if (_items.Count == 0)
            {
                var empty = RealizeContent(EmptyView, EmptyViewTemplate, false);
                if (empty != null)
                {
                    AddLogicalChild(empty);
                }
            }
            AddFooter();
            OnItemsRealized();
        }

        internal View RealizeContent(object content, DataTemplate template, bool labelForText)
        {
            if (content is View view)
            {
                return view;
            }
            if (content == null)
            {
                return null;
            }
            if (template != null)
            {
                if (DataTemplate.Resolve(template, content, this)?.CreateContent() is View templated)
                {
                    templated.BindingContext = content;
                    return templated;
                }
                return null;
            }
            if (content is string text && (labelForText || text.Length > 0))
            {
                return new Label { Text = text };
            }
            return null;
        }

        void AddItem(object item)
        {
            var content = DataTemplate.Resolve(ItemTemplate, item, this)?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            _items.Add(item);
            _itemViews.Add(view);
            AddLogicalChild(view);
        }
    }
}
