// Part of the Xamarin.Forms stand-in: Rectangle (bounds; no layout is computed, so only stored).
namespace Xamarin.Forms
{
    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
