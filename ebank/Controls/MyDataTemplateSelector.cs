/*
 * Chooses a cell for each message item: incoming messages align to the start and outgoing ones to
 * the end, both built by the same cell factory. IsIncoming is read by reflection, so any item type
 * with that property works.
 */
using Xamarin.Forms;

namespace ebank.Controls
{
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        public MyDataTemplateSelector()
        {
            // Both templates are set here but can still be replaced through their setters, for
            // example from XAML.
            IncomingTemplate = new DataTemplate(() => CreateMessageCell(LayoutOptions.Start));
            OutgoingTemplate = new DataTemplate(() => CreateMessageCell(LayoutOptions.End));
        }

        public DataTemplate IncomingTemplate { get; set; }

        public DataTemplate OutgoingTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // An item that is null, lacks IsIncoming, or whose IsIncoming is not a bool yields
            // null and falls back to the incoming template.
            var isIncoming = item?.GetType().GetProperty("IsIncoming")?.GetValue(item) as bool?;
            return isIncoming ?? true ? IncomingTemplate : OutgoingTemplate;
        }

        /// <summary>
        /// Each label binds by property name to the cell's item (Usuario_Nombre,
        /// ServiceTicketTH_Detail and so on); a property the item lacks leaves its label at its
        /// default.
        /// </summary>
        static ViewCell CreateMessageCell(LayoutOptions alignment)
        {
            var author = new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = alignment };
            author.SetBinding(Label.TextProperty, "Usuario_Nombre");

            var detail = new Label { HorizontalOptions = alignment };
            detail.SetBinding(Label.TextProperty, "ServiceTicketTH_Detail");

            var attachment = new Label { HorizontalOptions = alignment, TextDecorations = TextDecorations.Underline };
            attachment.SetBinding(Label.TextProperty, "ServiceTicketTH_FileName");
            // The attachment label shows only when HasAttachement is true, and tapping it runs the
            // item's GetFileCommand.
            attachment.SetBinding(VisualElement.IsVisibleProperty, "HasAttachement");
            var openFile = new TapGestureRecognizer();
            openFile.SetBinding(TapGestureRecognizer.CommandProperty, "GetFileCommand");
            attachment.GestureRecognizers.Add(openFile);

            var date = new Label { FontSize = 10, HorizontalOptions = alignment };
            date.SetBinding(Label.TextProperty, "Formatted_DateTimeCreate");

            return new ViewCell
            {
                View = new StackLayout
                {
                    Padding = new Thickness(10, 5),
                    Children = { author, detail, attachment, date }
                }
            };
        }
    }
}
