// Stand-in for Rg.Plugins.Popup.Animations: ScaleAnimation, a popup animation's settings (nothing is animated here).
using Rg.Plugins.Popup.Enums;

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : MoveAnimation
    {
        public ScaleAnimation()
            : base(MoveAnimationOptions.Center, MoveAnimationOptions.Center)
        {
        }
    }
}
