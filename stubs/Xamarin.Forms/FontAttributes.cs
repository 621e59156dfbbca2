// Part of the Xamarin.Forms stand-in: bold and italic.
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum FontAttributes
    {
        None = 0,
        Bold = 1 << 0
    }
}
