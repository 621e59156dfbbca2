// Stand-in for Plugin.Media.Abstractions: StoreCameraMediaOptions (the host ignores them).
namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public int CompressionQuality { get; set; } = 100;
        public bool AllowCropping { get; set; }
        public bool SaveMetaData { get; set; } = true;
    }
}
