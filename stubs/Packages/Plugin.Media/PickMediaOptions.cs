// Stand-in for Plugin.Media.Abstractions: PickMediaOptions (the host ignores them).
namespace Plugin.Media.Abstractions
{
    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public bool RotateImage { get; set; } = true;
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }
}
