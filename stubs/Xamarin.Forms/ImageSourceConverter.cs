// Part of the Xamarin.Forms stand-in: converts a file name or an http(s) URI to an ImageSource.
namespace Xamarin.Forms
{
    public sealed class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null)
            {
                return null;
            }
            return (ImageSource)value.Trim();
        }
    }
}
