// Part of the Xamarin.Forms stand-in: converts a color string to a SolidColorBrush; anything else (e.g. an image
// file name given to PancakeView's Background) gives an empty brush rather than failing, since nothing is drawn.
namespace Xamarin.Forms
{
    public class BrushTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            try
            {
                return new SolidColorBrush((Color)new ColorTypeConverter().ConvertFromInvariantString(value));
            }
            catch (System.InvalidOperationException)
            {
                // Gradient strings, parsed by Xamarin.Forms, land here too.
                return new SolidColorBrush(Color.Default);
            }
            catch (System.FormatException)
            {
                return new SolidColorBrush(Color.Default);
            }
        }
    }
}
