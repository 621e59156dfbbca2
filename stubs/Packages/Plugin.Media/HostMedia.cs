// Stand-in for Plugin.Media: the implementation behind CrossMedia.Current. Taking or picking a photo asks the host
// (HostQuestionKind.Photo, Message "camera" or "gallery"); the answer is an image file's path. A null answer (cancelled)
// or a path to no file gives null, as when the user backs out of the camera.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace Plugin.Media
{
    internal sealed class HostMedia : IMedia
    {
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Ask("Tomar foto", "camera");
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return Ask("Seleccionar foto", "gallery");
        }

        private static async Task<MediaFile> Ask(string title, string source)
        {
            var path = await Host.AskAsync(new HostQuestion { Kind = HostQuestionKind.Photo, Title = title, Message = source });
            return string.IsNullOrWhiteSpace(path) || !File.Exists(path) ? null : new MediaFile(Path.GetFullPath(path));
        }
    }
}
