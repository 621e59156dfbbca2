// Part of the Xamarin.Forms stand-in: StructuredItemsView, an items view with a header, a footer and a layout.
namespace Xamarin.Forms
{
    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null, propertyChanged: (b, o, n) => ((StructuredItemsView)b).OnItemsChanged());

        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null, propertyChanged: (b, o, n) => ((StructuredItemsView)b).OnItemsChanged());

        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null, propertyChanged: (b, o, n) => ((StructuredItemsView)b).OnItemsChanged());

        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null, propertyChanged: (b, o, n) => ((StructuredItemsView)b).OnItemsChanged());

        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);

        public static readonly BindableProperty ItemSizingStrategyProperty = BindableProperty.Create(nameof(ItemSizingStrategy), typeof(ItemSizingStrategy), typeof(StructuredItemsView), ItemSizingStrategy.MeasureAllItems);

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

        [TypeConverter(typeof(ItemsLayoutTypeConverter))]
        public IItemsLayout ItemsLayout
        {
            get => (IItemsLayout)GetValue(ItemsLayoutProperty);
            set => SetValue(ItemsLayoutProperty, value);
        }

        public ItemSizingStrategy ItemSizingStrategy
        {
            get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty);
            set => SetValue(ItemSizingStrategyProperty, value);
        }

        internal override void AddHeader()
        {
            var header = RealizeContent(Header, HeaderTemplate, false);
            if (header != null)
            {
                AddLogicalChild(header);
            }
        }

        internal override void AddFooter()
        {
            var footer = RealizeContent(Footer, FooterTemplate, false);
            if (footer != null)
            {
                AddLogicalChild(footer);
            }
        }
    }
}
