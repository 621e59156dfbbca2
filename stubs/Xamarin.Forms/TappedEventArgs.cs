// Part of the Xamarin.Forms stand-in: the argument of TapGestureRecognizer.Tapped.
using System;

namespace Xamarin.Forms
{
    public class TappedEventArgs : EventArgs
    {
    }
}
