// Part of the Xamarin.Forms stand-in: BindableLayout, fills a layout's Children with a view per item of ItemsSource.
using System.Collections;

namespace Xamarin.Forms
{
    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => GetController(b).Realize());

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => GetController(b).Realize());

        public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector),
            typeof(Layout<View>), null, propertyChanged: (b, o, n) => GetController(b).Realize());

        static readonly BindableProperty ControllerProperty = BindableProperty.CreateAttached("BindableLayoutController", typeof(Controller), typeof(Layout<View>), null);

        public static IEnumerable GetItemsSource(BindableObject b)
        {
            return (IEnumerable)b.GetValue(ItemsSourceProperty);
        }

        public static void SetItemsSource(BindableObject b, IEnumerable value)
        {
            b.SetValue(ItemsSourceProperty, value);
        }

        public static DataTemplate GetItemTemplate(BindableObject b)
        {
            return (DataTemplate)b.GetValue(ItemTemplateProperty);
        }

        public static void SetItemTemplate(BindableObject b, DataTemplate value)
        {
            b.SetValue(ItemTemplateProperty, value);
        }

        public static DataTemplateSelector GetItemTemplateSelector(BindableObject b)
        {
            return (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);
        }

        static Controller GetController(BindableObject bindable)
        {
            var controller = (Controller)bindable.GetValue(ControllerProperty);
            if (controller == null)
            {
                controller = new Controller(bindable);
                bindable.SetValue(ControllerProperty, controller);
            }
            return controller;
        }

        sealed class Controller
        {
            readonly BindableObject _layout;
            readonly CollectionWatcher _watcher;

            public Controller(BindableObject layout)
            {
                _layout = layout;
                _watcher = new CollectionWatcher(Realize);
            }

            public void Realize()
            {
                if (!(_layout is Layout<View> layout))
                {
                    return;
                }
                var source = GetItemsSource(_layout);
                _watcher.Watch(source);
                // Each call clears Children and builds one view per item again, so the views of
                // unchanged items are recreated; Xamarin.Forms applies a collection change only to
                // the affected children.
                layout.Children.Clear();
                if (source == null)
                {
                    return;
                }
                foreach (var item in source)
                {
                    var template = GetItemTemplateSelector(_layout) ?? GetItemTemplate(_layout);
                    var content = DataTemplate.Resolve(template, item, _layout)?.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    layout.Children.Add(view);
                }
            }
        }
    }
}
