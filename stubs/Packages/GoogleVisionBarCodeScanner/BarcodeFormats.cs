// Stand-in for GoogleVisionBarCodeScanner: BarcodeFormats, the kinds of code the camera reads.
using System;

namespace GoogleVisionBarCodeScanner
{
    [Flags]
    public enum BarcodeFormats
    {
        Code128 = 1,
        Code39 = 2,
        Ean13 = 32,
        Ean8 = 64,
        QRCode = 256,
        Pdf417 = 2048,
        All = 0xFFFF
    }
}
