/*
 * Event list built in code that binds to the BindingContext's EventItems and shows each item's
 * title, schedule and place. A behavior turns a selection into the selected item through the
 * converter and sends it to SelectEventCommand. The view works with any view model that exposes
 * those two names, ListAgendaViewModel among them.
 */
using ebank.Behaviors;
using Xamarin.Forms;

namespace ebank.Views.CustomControls
{
    public class ListEventsView : ContentView
    {
        public ListEventsView()
        {
            var events = new ListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(CreateEventCell)
            };
            events.SetBinding(ListView.ItemsSourceProperty, "EventItems");

            var selection = new ListViewSelectedItemBehavior { Converter = new SelectedItemEventArgsToSelectedItemConverter() };
            selection.SetBinding(ListViewSelectedItemBehavior.CommandProperty, "SelectEventCommand");
            events.Behaviors.Add(selection);

            Content = events;
        }

        static object CreateEventCell()
        {
            return new ViewCell { View = new StackLayout { Children = { CreateLabel("title"), CreateLabel("schedule"), CreateLabel("place") } } };
        }

        static Label CreateLabel(string path)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
