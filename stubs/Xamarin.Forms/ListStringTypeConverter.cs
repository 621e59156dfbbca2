// Part of the Xamarin.Forms stand-in: converts "a, b" to a list of strings (StyleClass).
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class ListStringTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Split(',', ' ').Select(s => s.Trim()).Where(s => s.Length > 0).ToList<string>();
        }
    }
}
