// Part of the Xamarin.Forms stand-in: options of a custom keyboard.
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum KeyboardFlags
    {
        None = 0
    }
}
