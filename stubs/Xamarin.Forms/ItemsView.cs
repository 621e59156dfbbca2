// Part of the Xamarin.Forms stand-in: ItemsView, the base of CollectionView and CarouselView (a view per item, an empty view).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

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

        // The realised views of the items, in order (footers and the empty view excluded).
        public IReadOnlyList<View> ItemViews => _itemViews.ToList();

        internal IReadOnlyList<object> Items => _items;

        /// <summary>
        /// Does nothing in this stub; in Xamarin.Forms, ItemsView.ScrollTo raises ScrollToRequested
        /// so that the platform renderer scrolls to the item.
        /// </summary>
        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
        }

        internal virtual void AddFooter()
        {
        }

        internal virtual void OnItemsRealized()
        {
        }

        /// <summary>
        /// This stub builds a view for every item at once whenever the source, template or empty
        /// view changes; in Xamarin.Forms, the platform renderer creates item views on demand as
        /// they scroll into view.
        /// </summary>
        internal void OnItemsChanged()
        {
            ClearLogicalChildren();
            _itemViews.Clear();
            _items.Clear();
            var source = ItemsSource;
            if (source != null)
            {
                foreach (var entry in source)
                {
                    AddItem(entry);
                }
            }
            _watcher.Watch(source);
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
