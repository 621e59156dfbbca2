// Stand-in for Acr.UserDialogs: MaskType, the background of the loading indicator (the host ignores it).
namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }
}
