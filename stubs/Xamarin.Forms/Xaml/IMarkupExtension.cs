// Part of the Xamarin.Forms stand-in: a markup extension ({prefix:Name ...} in XAML).
using System;

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }
}
