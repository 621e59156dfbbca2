// Part of the Xamarin.Forms stand-in: ImageSource (file, URI, stream, font glyph); images are names only.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// Unlike Xamarin.Forms, this stub has no FromResource and no implicit conversion from a Uri.
    /// </summary>
    [TypeConverter(typeof(ImageSourceConverter))]
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file)
        {
            return new FileImageSource { File = file };
        }

        public static ImageSource FromUri(Uri uri)
        {
            if (!uri.IsAbsoluteUri)
            {
                throw new ArgumentException("uri is relative");
            }
            return new UriImageSource { Uri = uri };
        }

        public static ImageSource FromStream(Func<Stream> stream)
        {
            return new StreamImageSource { Stream = token => Task.Run(stream, token) };
        }

        public static implicit operator ImageSource(string source)
        {
            return Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(source);
        }
    }
}
