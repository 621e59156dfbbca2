// Part of the Xamarin.Forms stand-in: TriggerAction, what an EventTrigger (or enter/exit actions) runs.
using System;

namespace Xamarin.Forms
{
    public abstract class TriggerAction
    {
        internal TriggerAction(Type associatedType)
        {
            AssociatedType = associatedType;
        }

        protected Type AssociatedType { get; }

        protected abstract void Invoke(object sender);

        internal void DoInvoke(object sender)
        {
            Invoke(sender);
        }
    }
}
