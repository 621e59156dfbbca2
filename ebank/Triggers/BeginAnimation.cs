/*
 * Trigger action that starts an AnimationBase when the trigger fires; with no animation set it
 * does nothing.
 */
using ebank.Animations;
using Xamarin.Forms;

namespace ebank.Triggers
{
    public class BeginAnimation : TriggerAction<VisualElement>
    {
        public AnimationBase Animation { get; set; }

        protected override async void Invoke(VisualElement sender)
        {
            if (Animation == null)
            {
                return;
            }
            // An animation with no target runs on the element that fired the trigger; a preset
            // target is kept.
            if (Animation.Target == null)
            {
                Animation.Target = sender;
            }
            await Animation.Begin();
        }
    }
}
