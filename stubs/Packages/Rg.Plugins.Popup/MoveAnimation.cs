// Stand-in for Rg.Plugins.Popup.Animations: MoveAnimation, a popup animation's settings (nothing is animated here).
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;

namespace Rg.Plugins.Popup.Animations
{
    public class MoveAnimation : IPopupAnimation
    {
        public MoveAnimation()
            : this(MoveAnimationOptions.Bottom, MoveAnimationOptions.Bottom)
        {
        }

        public MoveAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
        {
            PositionIn = positionIn;
            PositionOut = positionOut;
        }

        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public uint DurationIn { get; set; } = 300;
        public uint DurationOut { get; set; } = 300;
        public bool HasBackgroundAnimation { get; set; } = true;
    }
}
