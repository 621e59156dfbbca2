// Part of the Xamarin.Forms stand-in: converts a file name to a FileImageSource.
namespace Xamarin.Forms
{
    public sealed class FileImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return value == null ? null : (FileImageSource)ImageSource.FromFile(value);
        }
    }
}
