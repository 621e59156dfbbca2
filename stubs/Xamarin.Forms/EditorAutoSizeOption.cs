// Part of the Xamarin.Forms stand-in: whether an Editor grows with its text.
namespace Xamarin.Forms
{
}
