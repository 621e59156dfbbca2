// Part of the Xamarin.Forms stand-in: Brush, a fill (solid color or gradient); nothing is drawn.
namespace Xamarin.Forms
{
    [TypeConverter(typeof(BrushTypeConverter))]
    public abstract class Brush : Element
    {
    }
}
