// Part of the Xamarin.Forms stand-in: Behavior, logic attached to an element.
using System;

namespace Xamarin.Forms
{
    public abstract class Behavior : BindableObject, IAttachedObject
    {
        internal Behavior(Type associatedType)
        {
            // Xamarin.Forms rejects a null type here; this stub does not.
            AssociatedType = associatedType;
        }

        protected Type AssociatedType { get; }

        void IAttachedObject.AttachTo(BindableObject bindable)
        {
            if (bindable == null)
            {
                throw new ArgumentNullException(nameof(bindable));
            }
            if (!AssociatedType.IsInstanceOfType(bindable))
            {
                throw new InvalidOperationException("bindable not an instance of AssociatedType");
            }
            OnAttachedTo(bindable);
        }

        void IAttachedObject.DetachFrom(BindableObject bindable)
        {
            OnDetachingFrom(bindable);
        }

        protected virtual void OnAttachedTo(BindableObject bindable)
        {
        }

        protected virtual void OnDetachingFrom(BindableObject bindable)
        {
        }
    }
}
