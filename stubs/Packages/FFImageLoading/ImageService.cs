// Stand-in for FFImageLoading: ImageService, the image loader (the app only imports the namespace; nothing is loaded).
namespace FFImageLoading
{
    public static class ImageService
    {
    }
}
