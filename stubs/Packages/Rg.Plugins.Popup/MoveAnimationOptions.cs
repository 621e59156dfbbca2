// Stand-in for Rg.Plugins.Popup.Enums: MoveAnimationOptions, where a popup's animation enters from and leaves to.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}
