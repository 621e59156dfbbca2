// Part of the Xamarin.Forms stand-in: Size.
namespace Xamarin.Forms
{
    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
