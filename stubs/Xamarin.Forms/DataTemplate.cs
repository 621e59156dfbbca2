// Part of the Xamarin.Forms stand-in: DataTemplate, builds the view of one item.
using System;

namespace Xamarin.Forms
{
    public class DataTemplate : ElementTemplate
    {
        public DataTemplate()
        {
        }

        public DataTemplate(Type type) : base(() => Activator.CreateInstance(type))
        {
        }

        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }

        // The template for an item: a selector picks one, a plain template is itself.
        internal static DataTemplate Resolve(DataTemplate template, object item, BindableObject container)
        {
            while (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, container);
            }
            return template;
        }
    }
}
