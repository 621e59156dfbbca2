/*
 * Builds, in code, the list-row template for one credit rule evaluation of a loan application.
 * Each row is a padded column of three title/value pairs (name, detail, status) bound to the row's
 * item. CreateCreditRuleEvaluationTemplate wraps the cell factory, and every label style is looked
 * up through FindStyle, checking page resources before application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    public partial class LoanaApplicationRequestPage : Renderers.GradientContentPage
    {
        internal DataTemplate CreateCreditRuleEvaluationTemplate()
        {
            // The factory lambda runs once per created cell, so rows never share view instances.
            return new DataTemplate(() => CreateCreditRuleEvaluationCell());
        }

        private ViewCell CreateCreditRuleEvaluationCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0
            };

            var flexLayout = new FlexLayout
            {
                Margin = new Thickness(10),
                AlignContent = FlexAlignContent.Start,
                Direction = FlexDirection.Column,
                JustifyContent = FlexJustify.Start
            };

            var nameStack = new StackLayout { Orientation = StackOrientation.Vertical };
            var nameTitle = new Label
            {
                Style = FindStyle("LabelBoldStack"),
                Text = "Nombre:"
            };
            nameStack.Children.Add(nameTitle);
            var nameValue = new Label { Style = FindStyle("LabelStack") };
            // Binding paths resolve against each cell's BindingContext; if the item has no such
            // property, the label shows no text.
            nameValue.SetBinding(Label.TextProperty, "LoanApplicationCreditRuleEvaluation_Name");
            nameStack.Children.Add(nameValue);
            flexLayout.Children.Add(nameStack);

            var detailStack = new StackLayout { Orientation = StackOrientation.Vertical };
            var detailTitle = new Label
            {
                Style = FindStyle("LabelBoldStack"),
                Text = "Detalle: "
            };
            detailStack.Children.Add(detailTitle);
            var detailValue = new Label { Style = FindStyle("LabelStack") };
            detailValue.SetBinding(Label.TextProperty, "LoanApplicationCreditRuleEvaluation_NonComplianceMessage");
            detailStack.Children.Add(detailValue);
            flexLayout.Children.Add(detailStack);

            var statusStack = new StackLayout { Orientation = StackOrientation.Vertical };
            var statusTitle = new Label
            {
                Style = FindStyle("LabelBoldStack"),
                Text = "Estado: "
            };
            statusStack.Children.Add(statusTitle);
            var statusValue = new Label { Style = FindStyle("LabelStack") };
            // Status comes one-way from a display string and is always drawn red, whatever the
            // value.
            statusValue.SetBinding(Label.TextProperty, new Binding("NonComplianceActionToString", BindingMode.OneWay));
            statusValue.TextColor = Color.Red;
            statusStack.Children.Add(statusValue);
            flexLayout.Children.Add(statusStack);

            // The zero-spacing grid only hosts the flex layout, so the margin of 10 is the sole
            // padding inside the cell.
            grid.Children.Add(flexLayout);

            return new ViewCell { View = grid };
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked first, so a page can override a style key that is also
            // defined application-wide.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // Also null when neither dictionary has the key, in which case labels are created
            // without a style.
            return null;
        }
    }
}
