// Part of the Xamarin.Forms stand-in: how item sizes are measured.
namespace Xamarin.Forms
{
}
