// Part of the Xamarin.Forms stand-in: PinchGestureUpdatedEventArgs (the data of a PinchUpdated event).
using System;

namespace Xamarin.Forms
{
    public class PinchGestureUpdatedEventArgs : EventArgs
    {
        public GestureStatus Status { get; }

        public double Scale { get; }

        public Point ScaleOrigin { get; }
    }
}
