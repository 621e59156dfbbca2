// Part of the Xamarin.Forms stand-in: the stops of a gradient.
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    public sealed class GradientStopCollection : ObservableCollection<GradientStop>
    {
    }
}
