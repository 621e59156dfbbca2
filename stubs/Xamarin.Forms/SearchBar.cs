// Part of the Xamarin.Forms stand-in: SearchBar, a search text input (SendSearchButtonPressed() is the search key).
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class SearchBar : InputView
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBar), null);

        public static readonly BindableProperty SearchCommandParameterProperty = BindableProperty.Create(nameof(SearchCommandParameter), typeof(object), typeof(SearchBar), null);

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public object SearchCommandParameter
        {
            get => GetValue(SearchCommandParameterProperty);
            set => SetValue(SearchCommandParameterProperty, value);
        }

        public void SendSearchButtonPressed()
        {
            if (!IsEnabled)
            {
                return;
            }
            if (SearchCommand != null && SearchCommand.CanExecute(SearchCommandParameter))
            {
                // No SearchButtonPressed event follows in this stub; Xamarin.Forms raises one
                // after running the command.
                SearchCommand.Execute(SearchCommandParameter);
            }
        }
    }
}
