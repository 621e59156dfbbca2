// Part of the Xamarin.Forms stand-in: a visual (renderer family) marker, e.g. Visual="Material".
namespace Xamarin.Forms
{
    [TypeConverter(typeof(VisualTypeConverter))]
    public interface IVisual
    {
    }
}
