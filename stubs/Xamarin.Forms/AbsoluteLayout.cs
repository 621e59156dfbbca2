// Part of the Xamarin.Forms stand-in: AbsoluteLayout, views at given bounds.
namespace Xamarin.Forms
{
    public class AbsoluteLayout : Layout<View>
    {
    }
}
