/*
 * A FlexLayout that creates one child per item through BindableLayout. It re-exposes ItemsSource
 * and ItemTemplate as its own bindable properties, whose change callbacks forward each new value
 * to the attached BindableLayout properties.
 */
using System.Collections;
using Xamarin.Forms;

namespace ebank.Views.CustomControls
{
    public class RepeaterView : FlexLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(b, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(b, (DataTemplate)n));

        public RepeaterView()
        {
            // Wrapping lets items flow onto new lines instead of squeezing into one row.
            Wrap = FlexWrap.Wrap;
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
    }
}
