// Stand-in for FFImageLoading.Transformations: CircleTransformation, crops the picture to a circle (named only).
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
