// Part of the Xamarin.Forms stand-in: how a ListView reuses cells (no effect here).
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum ListViewCachingStrategy
    {
        RetainElement = 0,
        RecycleElement = 1 << 0,
        RecycleElementAndDataTemplate = RecycleElement | 1 << 1
    }
}
