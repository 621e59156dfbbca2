// Part of the Xamarin.Forms stand-in: an image read from a stream.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class StreamImageSource : ImageSource
    {
        public static readonly BindableProperty StreamProperty = BindableProperty.Create(nameof(Stream), typeof(Func<CancellationToken, Task<Stream>>),
            typeof(StreamImageSource), null);

        public virtual Func<CancellationToken, Task<Stream>> Stream
        {
            get => (Func<CancellationToken, Task<Stream>>)GetValue(StreamProperty);
            set => SetValue(StreamProperty, value);
        }

        internal string ResourceName { get; set; }

        public override string ToString()
        {
            return ResourceName != null ? "Resource: " + ResourceName : "Stream";
        }
    }
}
