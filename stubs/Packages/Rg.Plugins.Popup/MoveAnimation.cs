// Stand-in for Rg.Plugins.Popup.Animations: MoveAnimation, a popup animation's settings (nothing is animated here).
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;

namespace Rg.Plugins.Popup.Animations
{
    public class MoveAnimation : IPopupAnimation
    {
        public MoveAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
        {
            PositionIn = positionIn;
            PositionOut = positionOut;
        }

        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }
}
