// Part of the Xamarin.Forms stand-in: XAML compilation choice (the stand-in always loads XAML at run time).
using System;

namespace Xamarin.Forms.Xaml
{
    [Flags]
    public enum XamlCompilationOptions
    {
        Compile = 1 << 1
    }
}
