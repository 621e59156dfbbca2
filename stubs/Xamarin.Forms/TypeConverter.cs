// Part of the Xamarin.Forms stand-in: the base of the converters that turn XAML attribute strings into values.
using System;

namespace Xamarin.Forms
{
    public abstract class TypeConverter
    {
        public virtual object ConvertFromInvariantString(string value)
        {
            throw new NotSupportedException();
        }
    }
}
