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

        public bool CachingEnabled { get; set; } = true;

        public TimeSpan CacheValidity { get; set; } = TimeSpan.FromDays(1);

        public override bool IsEmpty => Uri == null;

        public override string ToString()
        {
            return "Uri: " + Uri;
        }
    }
}
