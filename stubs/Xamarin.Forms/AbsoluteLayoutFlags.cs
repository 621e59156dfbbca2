// Part of the Xamarin.Forms stand-in: which bounds of an AbsoluteLayout child are proportional.
using System;

namespace Xamarin.Forms
{
    [Flags]
    public enum AbsoluteLayoutFlags
    {
        None = 0,
        XProportional = 1 << 0,
        YProportional = 1 << 1,
        WidthProportional = 1 << 2,
        HeightProportional = 1 << 3,
        PositionProportional = 1 | 1 << 1,
        SizeProportional = 1 << 2 | 1 << 3,
        All = ~0
    }
}
