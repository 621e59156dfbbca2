// Stand-in for Xamarin.Essentials: OpenFileRequest.
using System.Drawing;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Lacks the library's Title and constructors.
    /// </summary>
    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
        public Rectangle PresentationSourceBounds { get; set; }
    }
}
