// Part of the Xamarin.Forms stand-in: PinchGestureRecognizer (SendPinch(view, args) is the user pinching the view).
using System;

namespace Xamarin.Forms
{
    public sealed class PinchGestureRecognizer : GestureRecognizer
    {
        public event EventHandler<PinchGestureUpdatedEventArgs> PinchUpdated;
    }
}
