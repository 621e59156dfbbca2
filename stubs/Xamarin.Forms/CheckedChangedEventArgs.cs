// Part of the Xamarin.Forms stand-in: the argument of CheckedChanged.
using System;

namespace Xamarin.Forms
{
    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }
}
