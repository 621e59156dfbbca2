// Part of the Xamarin.Forms stand-in: how a ListView reuses cells (no effect here).
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum ListViewCachingStrategy
    {
        RecycleElement = 1 << 0
    }
}
