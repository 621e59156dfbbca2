// Part of the Xamarin.Forms stand-in: the converter a binding runs values through.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
