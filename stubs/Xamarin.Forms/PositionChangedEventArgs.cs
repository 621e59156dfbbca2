// Part of the Xamarin.Forms stand-in: the argument of CarouselView.PositionChanged.
using System;

namespace Xamarin.Forms
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int previousPosition, int currentPosition)
        {
            PreviousPosition = previousPosition;
            CurrentPosition = currentPosition;
        }

        public int PreviousPosition { get; }

        public int CurrentPosition { get; }
    }
}
