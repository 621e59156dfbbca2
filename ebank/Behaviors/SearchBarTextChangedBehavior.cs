/*
 * Runs the SearchBar's own SearchCommand on every text change, so filtering follows each keystroke
 * rather than only the search button.
 */
using Xamarin.Forms;

namespace ebank.Behaviors
{
    public class SearchBarTextChangedBehavior : Behavior<SearchBar>
    {
        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnSearchBarTextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            bindable.TextChanged -= OnSearchBarTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnSearchBarTextChanged(object sender, TextChangedEventArgs e)
        {
            var command = ((SearchBar)sender).SearchCommand;
            // A null new text is passed on as an empty filter string.
            var filter = e.NewTextValue ?? string.Empty;
            if (command != null && command.CanExecute(filter))
            {
                command.Execute(filter);
            }
        }
    }
}
