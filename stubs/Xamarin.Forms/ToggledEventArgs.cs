// Part of the Xamarin.Forms stand-in: the argument of Switch.Toggled.
using System;

namespace Xamarin.Forms
{
    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }
}
