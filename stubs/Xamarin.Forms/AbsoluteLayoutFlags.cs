// Part of the Xamarin.Forms stand-in: which bounds of an AbsoluteLayout child are proportional.
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum AbsoluteLayoutFlags
    {
        None = 0
    }
}
