// Stand-in for GoogleVisionBarCodeScanner: OnDetectedEventArg, the codes read, passed to CameraView.OnDetected.
using System;
using System.Collections.Generic;

namespace GoogleVisionBarCodeScanner
{
    public class OnDetectedEventArg : EventArgs
    {
        public List<BarcodeResult> BarcodeResults { get; set; } = new List<BarcodeResult>();
    }
}
