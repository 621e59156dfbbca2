// Part of the Xamarin.Forms stand-in: an image named by its URI.
using System;

namespace Xamarin.Forms
{
    public sealed class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(UriImageSource), null);

        public Uri Uri
        {
            get => (Uri)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public override string ToString()
        {
            return "Uri: " + Uri;
        }
    }
}
