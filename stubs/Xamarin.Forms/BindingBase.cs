// Part of the Xamarin.Forms stand-in: what all bindings share (mode, string format).
namespace Xamarin.Forms
{
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }

        public string StringFormat { get; set; }

        internal virtual object GetSourceValue(object value, System.Type targetPropertyType)
        {
            if (StringFormat != null)
            {
                return string.Format(StringFormat, value);
            }
            return value;
        }
    }
}
