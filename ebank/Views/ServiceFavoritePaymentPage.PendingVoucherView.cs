/*
 * Builds the pending-voucher item view in code: a vertical stack of caption/value rows, each row a
 * two-column grid whose value label is bound to a property path on the item's binding context.
 * Styles are looked up by key, first in the page resources, then in the application resources.
 */
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    public partial class ServiceFavoritePaymentPage : GradientContentPage
    {
        // Item layout for a pending voucher (bound to ebank.Models.Base.ServicePaymentResponseItem).
        private View CreatePendingVoucherView()
        {
            var stack = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };

            // Rows appear in the order they are added; the date and amount rows pass format
            // strings, and null shows the bound value's default text.
            stack.Children.Add(CreateDetailRow("Servicio:", "ALTETEC_PendingVoucherResponseItem_ServiceValue", null));
            stack.Children.Add(CreateDetailRow("Periodo: ", "ALTETEC_PendingVoucherResponseItem_VoucherPeriod", null));
            stack.Children.Add(CreateDetailRow("Vencimiento: ", "ALTETEC_PendingVoucherResponseItem_DueDate", "{0:dd/MM/yyyy}"));
            stack.Children.Add(CreateDetailRow("Monto a Pagar: ", "ALTETEC_PendingVoucherResponseItem_TotalAmount", "{0:N2}"));

            return stack;
        }

        private Grid CreateDetailRow(string caption, string path, string stringFormat)
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Auto sizes the caption column to its text, and Star gives the value label the
            // remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var captionLabel = new Label
            {
                Style = FindStyle("LabelBoldStack"),
                Text = caption
            };
            Grid.SetColumn(captionLabel, 0);
            grid.Children.Add(captionLabel);

            var valueLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                Style = FindStyle("LabelStack")
            };
            // The binding sets no source, so it resolves against the BindingContext the label
            // inherits.
            valueLabel.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            Grid.SetColumn(valueLabel, 1);
            grid.Children.Add(valueLabel);

            return grid;
        }

        private Style FindStyle(string key)
        {
            // A page key hides an application key of the same name; if the page value is not a
            // Style, `as` returns null and the application resources are not checked.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // Null leaves the label with its default style.
            return null;
        }
    }
}
