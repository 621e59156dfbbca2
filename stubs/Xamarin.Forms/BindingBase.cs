// Part of the Xamarin.Forms stand-in: what all bindings share (mode, string format, fallback values).
namespace Xamarin.Forms
{
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }

        public string StringFormat { get; set; }

        public object FallbackValue { get; set; }

        public object TargetNullValue { get; set; }

        internal virtual object GetSourceValue(object value, System.Type targetPropertyType)
        {
            if (value == null && TargetNullValue != null)
            {
                return TargetNullValue;
            }
            if (StringFormat != null)
            {
                return string.Format(StringFormat, value);
            }
            return value;
        }
    }
}
