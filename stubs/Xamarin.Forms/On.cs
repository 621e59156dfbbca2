// Part of the Xamarin.Forms stand-in: On, a value for some platforms inside OnPlatform.
using System.Collections.Generic;

namespace Xamarin.Forms
{
    [ContentProperty("Value")]
    public class On
    {
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; }

        public object Value { get; set; }
    }
}
