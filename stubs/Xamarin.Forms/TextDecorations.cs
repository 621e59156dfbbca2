// Part of the Xamarin.Forms stand-in: underline and strikethrough.
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum TextDecorations
    {
        None = 0,
        Underline = 1 << 0
    }
}
