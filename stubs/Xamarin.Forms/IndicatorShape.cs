// Part of the Xamarin.Forms stand-in: the shape of an IndicatorView dot.
namespace Xamarin.Forms
{
}
