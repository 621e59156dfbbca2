/*
 * Loads the page's XAML at runtime, looks up its named controls into fields, and then binds them
 * to the binding context, whose property names are taken from AgendaCancellationViewModel.
 * __InitComponentRuntime must fill the fields before ApplyLayoutBindings reads them. The bindings
 * are relative to BindingContext, so they resolve whenever that context is assigned.
 */
using ebank.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ebank.Views
{
    public partial class AgendaCancellationPage : Renderers.GradientContentPage
    {
        private void __InitComponentRuntime()
        {
            Extensions.LoadFromXaml(this, typeof(AgendaCancellationPage));
            AgendaCancellationPageInstance = this.FindByName<Renderers.GradientContentPage>("AgendaCancellationPageInstance");
            xTitleFrame = this.FindByName<Frame>("xTitleFrame");
            xDateFrame = this.FindByName<Frame>("xDateFrame");
            xSiteFrame = this.FindByName<Frame>("xSiteFrame");
            xServiceFrame = this.FindByName<Frame>("xServiceFrame");
            xProfessionalFrame = this.FindByName<Frame>("xProfessionalFrame");
            xCancellationFrame = this.FindByName<Frame>("xCancellationFrame");
            xCancellationButton = this.FindByName<Button>("xCancellationButton");
            xBackButton = this.FindByName<Button>("xBackButton");
            // Runs last because every binding below reads the fields assigned just above.
            ApplyLayoutBindings();
        }

        private void ApplyLayoutBindings()
        {
            this.SetBinding(Page.TitleProperty, nameof(AgendaCancellationViewModel.Title));

            // A frame that was not found, or whose content is not a Label, is skipped and that
            // value is left unbound. The dotted path reads a property of the context's eEventItem
            // object.
            if (xTitleFrame?.Content is Label titleLabel)
                titleLabel.SetBinding(Label.TextProperty, "eEventItem.title");
            if (xDateFrame?.Content is Label dateLabel)
                dateLabel.SetBinding(Label.TextProperty, "eEventItem.schedule");
            if (xSiteFrame?.Content is Label siteLabel)
                siteLabel.SetBinding(Label.TextProperty, "eEventItem.Site");
            if (xServiceFrame?.Content is Label serviceLabel)
                serviceLabel.SetBinding(Label.TextProperty, "eEventItem.ServiceType");
            if (xProfessionalFrame?.Content is Label professionalLabel)
                professionalLabel.SetBinding(Label.TextProperty, "eEventItem.Professional");

            if (xCancellationFrame?.Content is Picker cancellationPicker)
            {
                // The picker's items come from CancellationList.
                cancellationPicker.SetBinding(Picker.ItemsSourceProperty, nameof(AgendaCancellationViewModel.CancellationList));
                // Picker.SelectedItem binds two-way by default, so the user's choice is written
                // back to SelectedCancellation.
                cancellationPicker.SetBinding(Picker.SelectedItemProperty, nameof(AgendaCancellationViewModel.SelectedCancellation));
            }

            if (xCancellationButton != null)
            {
                xCancellationButton.SetBinding(Button.CommandProperty, nameof(AgendaCancellationViewModel.InsertCancellationProcessCommand));
                // The button's enabled state follows IsEnabledCR.
                xCancellationButton.SetBinding(VisualElement.IsEnabledProperty, nameof(AgendaCancellationViewModel.IsEnabledCR));
            }

            // If the back button is missing, the null-conditional call skips binding its command.
            xBackButton?.SetBinding(Button.CommandProperty, nameof(AgendaCancellationViewModel.BackProcessCommand));
        }
    }
}
