// Part of the Xamarin.Forms stand-in: ImageCell, a TextCell with an image.
namespace Xamarin.Forms
{
}
