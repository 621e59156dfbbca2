// Part of the Xamarin.Forms stand-in: StructuredItemsView, an items view with a footer and a layout.
namespace Xamarin.Forms
{
    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null, propertyChanged: (b, o, n) => ((StructuredItemsView)b).OnItemsChanged());

        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);

        public object Footer
        {
            get => GetValue(FooterProperty);
            set => SetValue(FooterProperty, value);
        }

        [TypeConverter(typeof(ItemsLayoutTypeConverter))]
        public IItemsLayout ItemsLayout
        {
            get => (IItemsLayout)GetValue(ItemsLayoutProperty);
            set => SetValue(ItemsLayoutProperty, value);
        }

        internal override void AddFooter()
        {
            var footer = RealizeContent(Footer, null, false);
            if (footer != null)
            {
                AddLogicalChild(footer);
            }
        }
    }
}
