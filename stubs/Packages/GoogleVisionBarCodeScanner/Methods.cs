// Stand-in for GoogleVisionBarCodeScanner: Methods, the static controls of the camera (acting on the CameraView
// created or shown last).
using System.Threading.Tasks;

namespace GoogleVisionBarCodeScanner
{
    public static class Methods
    {
        internal static CameraView Current { get; set; }

        internal static BarcodeFormats SupportedFormats { get; private set; } = BarcodeFormats.All;

        public static Task<bool> AskForRequiredPermission() => Task.FromResult(true);

        public static void SetSupportBarcodeFormat(BarcodeFormats formats)
        {
            SupportedFormats = formats;
        }

        public static void SetIsScanning(bool isScanning)
        {
            Current?.SetIsScanning(isScanning);
        }

        public static void ToggleFlashlight()
        {
            if (Current != null)
            {
                Current.IsTorchOn = !Current.IsTorchOn;
            }
        }
    }
}
