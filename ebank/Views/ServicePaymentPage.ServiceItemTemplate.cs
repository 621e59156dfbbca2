/*
 * Builds, in code, the list cell for a pending service voucher: a ViewCell wrapping a grid that
 * holds a vertical flex column of four caption/value rows. Each value label binds by property name
 * to a ServicePaymentResponseItem, so the cell shows whatever item the list assigns as its binding
 * context. Styles are resolved by key at runtime as dynamic resources and follow later changes to
 * those resources.
 */
using ebank.Helpers;
using ebank.Models.Base;
using ebank.ViewModels;
using ebank.Views.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    public partial class ServicePaymentPage : GradientContentPage
    {
        private sealed partial class ServiceItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var content = new FlexLayout
                {
                    Margin = new Thickness(10),
                    AlignContent = FlexAlignContent.Start,
                    Direction = FlexDirection.Column,
                    JustifyContent = FlexJustify.Start
                };

                content.Children.Add(CreateRow("Servicio:", nameof(ServicePaymentResponseItem.ALTETEC_PendingVoucherResponseItem_ServiceValue)));
                content.Children.Add(CreateRow("Periodo: ", nameof(ServicePaymentResponseItem.ALTETEC_PendingVoucherResponseItem_VoucherPeriod)));
                // The binding's StringFormat renders the due date as two-digit day, two-digit
                // month and four-digit year.
                content.Children.Add(CreateRow("Vencimiento: ", nameof(ServicePaymentResponseItem.ALTETEC_PendingVoucherResponseItem_DueDate), "{0:dd/MM/yyyy}"));
                // N2 uses the current culture, so 1234.5 shows as "1,234.50" under en-US.
                content.Children.Add(CreateRow("Monto a Pagar: ", nameof(ServicePaymentResponseItem.ALTETEC_PendingVoucherResponseItem_TotalAmount), "{0:N2}"));

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                grid.Children.Add(content);

                // Each call builds fresh controls, so every cell gets its own tree.
                return new ViewCell { View = grid };
            }

            /// <summary>
            /// With stringFormat left null the bound value is shown as converted, unformatted.
            /// </summary>
            private static StackLayout CreateRow(string caption, string path, string stringFormat = null)
            {
                var captionLabel = new Label();
                captionLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStack");
                captionLabel.Text = caption;

                var valueLabel = new Label { Margin = new Thickness(10, 0, 0, 0) };
                valueLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelStack");
                // No Source is set, so the path resolves against the cell's inherited
                // BindingContext.
                valueLabel.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));

                var row = new StackLayout { Orientation = StackOrientation.Vertical };
                row.Children.Add(captionLabel);
                row.Children.Add(valueLabel);
                return row;
            }
        }
    }
}
