// Part of the Xamarin.Forms stand-in: the argument of Focused/Unfocused.
using System;

namespace Xamarin.Forms
{
    public class FocusEventArgs : EventArgs
    {
    }
}
