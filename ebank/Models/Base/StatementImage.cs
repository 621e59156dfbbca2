/*
 * Wraps raw image bytes and exposes them as an ImageSource, or as null when no bytes are set.
 */
using System.IO;
using Xamarin.Forms;

namespace ebank.Models.Base
{
    public class StatementImage
    {
        public byte[] BinaryImage { get; set; }

        public ImageSource Source
        {
            get
            {
                if (BinaryImage == null)
                {
                    return null;
                }

                // Each call of the stream factory opens a fresh MemoryStream over the captured
                // array, so the image can be read more than once.
                var bytes = BinaryImage;
                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
        }
    }
}
