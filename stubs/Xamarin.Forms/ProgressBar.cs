// Part of the Xamarin.Forms stand-in: ProgressBar, a progress between 0 and 1.
namespace Xamarin.Forms
{
}
