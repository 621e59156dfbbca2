// Part of the Xamarin.Forms stand-in: Style, setters (and triggers, behaviors) applied to elements of a type.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }

        public Style BasedOn { get; set; }

        public bool ApplyToDerivedTypes { get; set; }

        public string Class { get; set; }

        public IList<Setter> Setters { get; } = new List<Setter>();

        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();

        public IList<Behavior> Behaviors { get; } = new List<Behavior>();

        internal void Apply(BindableObject target)
        {
            BasedOn?.Apply(target);
            foreach (var setter in Setters)
            {
                setter.ApplyFromStyle(target);
            }
            foreach (var behavior in Behaviors)
            {
                ((IAttachedObject)behavior).AttachTo(target);
            }
            foreach (var trigger in Triggers)
            {
                ((IAttachedObject)trigger).AttachTo(target);
            }
        }

        internal void Unapply(BindableObject target)
        {
            foreach (var trigger in Triggers)
            {
                ((IAttachedObject)trigger).DetachFrom(target);
            }
            foreach (var behavior in Behaviors)
            {
                ((IAttachedObject)behavior).DetachFrom(target);
            }
            foreach (var setter in Setters)
            {
                setter.UnapplyFromStyle(target);
            }
            BasedOn?.Unapply(target);
        }
    }
}
