// Part of the Xamarin.Forms stand-in: a gesture recognizer attached to a view.
using System.ComponentModel;

namespace Xamarin.Forms
{
    public interface IGestureRecognizer : INotifyPropertyChanged
    {
    }
}
