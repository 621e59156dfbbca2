// Part of the Xamarin.Forms stand-in: TriggerBase, setters applied while a condition holds.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public abstract class TriggerBase : BindableObject, IAttachedObject
    {
        readonly ConditionalWeakTable<BindableObject, object> _active = new ConditionalWeakTable<BindableObject, object>();

        internal TriggerBase(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; }

        /// <summary>
        /// Xamarin.Forms triggers also hold EnterActions and ExitActions and are sealed once
        /// attached, so later changes to Setters throw; this stub has only Setters and never seals.
        /// </summary>
        public IList<Setter> Setters { get; } = new List<Setter>();

        void IAttachedObject.AttachTo(BindableObject bindable)
        {
            OnAttachedTo(bindable);
        }

        void IAttachedObject.DetachFrom(BindableObject bindable)
        {
            OnDetachingFrom(bindable);
            SetActive(bindable, false);
        }

        internal abstract void OnAttachedTo(BindableObject bindable);

        internal abstract void OnDetachingFrom(BindableObject bindable);

        internal void SetActive(BindableObject bindable, bool active)
        {
            bool wasActive = _active.TryGetValue(bindable, out _);
            if (wasActive == active)
            {
                return;
            }
            if (active)
            {
                _active.Add(bindable, this);
                foreach (var setter in Setters)
                {
                    setter.ApplyFromTrigger(bindable);
                }
            }
            else
            {
                _active.Remove(bindable);
                foreach (var setter in Setters)
                {
                    setter.UnapplyFromTrigger(bindable);
                }
            }
        }

        internal static bool ValuesMatch(object actual, object expected)
        {
            if (Equals(actual, expected))
            {
                return true;
            }
            if (actual == null || expected == null)
            {
                return false;
            }
            object converted = expected;
            if (expected is string && ValueConversion.TryConvert(ref converted, actual.GetType()))
            {
                return Equals(actual, converted);
            }
            return false;
        }
    }
}
