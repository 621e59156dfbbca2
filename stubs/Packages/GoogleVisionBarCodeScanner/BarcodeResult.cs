// Stand-in for GoogleVisionBarCodeScanner: BarcodeResult, one code read.
namespace GoogleVisionBarCodeScanner
{
    public class BarcodeResult
    {
        public string DisplayValue { get; set; }
    }
}
