// Part of the Xamarin.Forms stand-in: GroupableItemsView, an items view whose source may be a list of groups.
namespace Xamarin.Forms
{
    public class GroupableItemsView : SelectableItemsView
    {
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(GroupableItemsView), false, propertyChanged: (b, o, n) => ((GroupableItemsView)b).OnItemsChanged());

        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(GroupableItemsView), null, propertyChanged: (b, o, n) => ((GroupableItemsView)b).OnItemsChanged());

        public static readonly BindableProperty GroupFooterTemplateProperty = BindableProperty.Create(nameof(GroupFooterTemplate), typeof(DataTemplate), typeof(GroupableItemsView), null);

        public bool IsGrouped
        {
            get => (bool)GetValue(IsGroupedProperty);
            set => SetValue(IsGroupedProperty, value);
        }

        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }

        public DataTemplate GroupFooterTemplate
        {
            get => (DataTemplate)GetValue(GroupFooterTemplateProperty);
            set => SetValue(GroupFooterTemplateProperty, value);
        }

        internal override bool IsGroupedSource => IsGrouped;

        internal override DataTemplate GroupHeaderTemplateForRealize => GroupHeaderTemplate;
    }
}
