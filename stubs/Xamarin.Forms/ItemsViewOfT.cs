// Part of the Xamarin.Forms stand-in: ItemsView<TVisual>, the base of ListView (ItemsSource, ItemTemplate).
using System.Collections;

namespace Xamarin.Forms
{
    public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView<TVisual>), null,
            propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemsChanged());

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

        internal CollectionWatcher Watcher => _watcher;

        internal abstract void OnItemsChanged();

        void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            _watcher.Watch(newSource);
            OnItemsChanged();
        }
    }
}
