/*
 * Builds the row template for a list of currency denominations: each row is a horizontal layout
 * acting as a radio group around one radio button, styled from the page's resources or else the
 * application's.
 */
using ebank.Models.Base;
using ebank.Views.Renderers;
using Xamarin.Forms;

namespace ebank.Views
{
    public partial class ServicePaymentPage : GradientContentPage
    {
        private DataTemplate CreateCurrencyDenominationTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                RadioButtonGroup.SetGroupName(layout, "CurrencyDenomination");
                // The group's selected value is bound to the row item's AmountSelected, so it
                // follows the Value of whichever button in the group is checked.
                layout.SetBinding(RadioButtonGroup.SelectedValueProperty, nameof(ServicePaymentDefinitionCurrencyDenomination.AmountSelected));

                var radioButton = new RadioButton
                {
                    Margin = new Thickness(10, 10, 0, 0),
                    GroupName = "CurrencyDenomination",
                    Style = FindStyle("FormGeneralRadioButton")
                };
                radioButton.SetBinding(RadioButton.ContentProperty, nameof(ServicePaymentDefinitionCurrencyDenomination.AmountToString));
                // The button shows the AmountToString text but carries the raw amount as its
                // Value, which is what the group reports as selected.
                radioButton.SetBinding(RadioButton.ValueProperty, nameof(ServicePaymentDefinitionCurrencyDenomination.ServicePaymentDefinitionCurrencyDenomination_Amount));

                layout.Children.Add(radioButton);
                return layout;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win over application resources; if the key is missing or holds a
            // non-Style, null is returned and the default look applies.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
