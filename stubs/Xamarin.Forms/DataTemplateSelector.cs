// Part of the Xamarin.Forms stand-in: DataTemplateSelector, picks a template per item.
namespace Xamarin.Forms
{
    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            return OnSelectTemplate(item, container);
        }

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }
}
