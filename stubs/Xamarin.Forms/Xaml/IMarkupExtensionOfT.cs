// Part of the Xamarin.Forms stand-in: a typed markup extension.
using System;

namespace Xamarin.Forms.Xaml
{
    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }
}
