// Stand-in for GoogleVisionBarCodeScanner: Methods, the static controls of the camera (SetIsScanning acts on the
// CameraView created or shown last; the formats and the flashlight change nothing here).
using System.Threading.Tasks;

namespace GoogleVisionBarCodeScanner
{
    public static class Methods
    {
        internal static CameraView Current { get; set; }

        public static Task<bool> AskForRequiredPermission() => Task.FromResult(true);

        public static void SetSupportBarcodeFormat(BarcodeFormats formats)
        {
        }

        public static void SetIsScanning(bool isScanning)
        {
            Current?.SetIsScanning(isScanning);
        }

        public static void ToggleFlashlight()
        {
        }
    }
}
