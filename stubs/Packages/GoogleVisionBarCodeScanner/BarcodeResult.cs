// Stand-in for GoogleVisionBarCodeScanner: BarcodeResult, one code read.
namespace GoogleVisionBarCodeScanner
{
    public class BarcodeResult
    {
        public BarcodeFormats BarcodeFormat { get; set; }
        public string DisplayValue { get; set; }
        public string RawValue { get; set; }
    }
}
