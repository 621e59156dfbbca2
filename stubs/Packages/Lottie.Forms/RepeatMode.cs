// Stand-in for Lottie.Forms: RepeatMode, passed by the view models to the base view model's ShowLottie.
namespace Lottie.Forms
{
    public enum RepeatMode
    {
        Restart = 1,
        Reverse = 2,
        Repeat = 3
    }
}
