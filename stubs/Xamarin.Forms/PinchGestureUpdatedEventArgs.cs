// Part of the Xamarin.Forms stand-in: PinchGestureUpdatedEventArgs (the data of a PinchUpdated event).
using System;

namespace Xamarin.Forms
{
    public class PinchGestureUpdatedEventArgs : EventArgs
    {
        public PinchGestureUpdatedEventArgs(GestureStatus status, double scale, Point origin)
        {
            Status = status;
            Scale = scale;
            ScaleOrigin = origin;
        }

        public PinchGestureUpdatedEventArgs(GestureStatus status)
            : this(status, 1, default(Point))
        {
        }

        public GestureStatus Status { get; }

        public double Scale { get; }

        public Point ScaleOrigin { get; }
    }
}
