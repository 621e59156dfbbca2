/*
 * One-way converter that pulls the item out of a ListView tap or selection event, so commands
 * receive the item rather than the event arguments; any other value passes through unchanged, and
 * converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ebank.Behaviors
{
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ItemTappedEventArgs tapped:
                    return tapped.Item;
                case SelectedItemChangedEventArgs selected:
                    return selected.SelectedItem;
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
