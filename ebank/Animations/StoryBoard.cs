/*
 * Runs child animations one after another, awaiting each before the next starts; the list is the
 * XAML content property.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ebank.Animations
{
    [ContentProperty(nameof(Animations))]
    public class StoryBoard : AnimationBase
    {
        public List<AnimationBase> Animations { get; } = new List<AnimationBase>();

        protected override async Task BeginAnimation()
        {
            foreach (var animation in Animations)
            {
                // A child with no target of its own takes the storyboard's target and keeps it
                // afterwards.
                if (animation.Target == null)
                {
                    animation.Target = Target;
                }
                await animation.Begin();
            }
        }
    }
}
