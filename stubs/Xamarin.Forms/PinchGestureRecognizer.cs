// Part of the Xamarin.Forms stand-in: PinchGestureRecognizer.
using System;

namespace Xamarin.Forms
{
    public sealed class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;
    }
}
