// Part of the Xamarin.Forms stand-in: the argument of ScrollView.Scrolled.
using System;

namespace Xamarin.Forms
{
    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public double ScrollX { get; }

        public double ScrollY { get; }
    }
}
