// Part of the Xamarin.Forms stand-in: Binding, a path from a source (the binding context by default) to a value.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public sealed class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }

        public IValueConverter Converter { get; set; }

        public object Source { get; set; }

        internal override object GetSourceValue(object value, Type targetPropertyType)
        {
            if (Converter != null)
            {
                // The converter parameter is always null here, unlike Xamarin.Forms, whose Binding
                // passes its ConverterParameter on.
                value = Converter.Convert(value, targetPropertyType, null, CultureInfo.CurrentUICulture);
            }
            return base.GetSourceValue(value, targetPropertyType);
        }

        internal object GetTargetValue(object value, Type sourcePropertyType)
        {
            if (Converter != null)
            {
                value = Converter.ConvertBack(value, sourcePropertyType, null, CultureInfo.CurrentUICulture);
            }
            return value;
        }
    }
}
