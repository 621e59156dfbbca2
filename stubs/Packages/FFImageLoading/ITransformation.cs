// Stand-in for FFImageLoading.Work: ITransformation, a change applied to a CachedImage's picture (named only).
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
