// Part of the Xamarin.Forms stand-in: how text wraps or is cut.
namespace Xamarin.Forms
{
    public enum LineBreakMode
    {
        NoWrap,
        WordWrap,
        TailTruncation,
        MiddleTruncation
    }
}
