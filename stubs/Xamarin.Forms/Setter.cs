// Part of the Xamarin.Forms stand-in: Setter, a property and a value a style or trigger sets.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [ContentProperty("Value")]
    public sealed class Setter
    {
        readonly ConditionalWeakTable<BindableObject, OriginalValue> _originals = new ConditionalWeakTable<BindableObject, OriginalValue>();

        public BindableProperty Property { get; set; }

        public object Value { get; set; }

        internal void ApplyFromStyle(BindableObject target)
        {
            if (Property == null)
            {
                return;
            }
            if (Value is BindingBase binding)
            {
                if (!target.IsSetLocally(Property))
                {
                    // Every target of a style setter, and of a trigger setter further down, gets
                    // this same binding instance in this stub, whereas Xamarin.Forms sets a clone
                    // of the binding on each target.
                    target.SetBinding(Property, binding);
                }
            }
            else if (Value is DynamicResource dynamic && target is Element element)
            {
                if (!target.IsSetLocally(Property))
                {
                    element.SetDynamicResource(Property, dynamic.Key);
                }
            }
            else
            {
                target.SetValueFromStyle(Property, Value);
            }
        }

        internal void UnapplyFromStyle(BindableObject target)
        {
            if (Property != null)
            {
                target.ClearValueFromStyle(Property);
            }
        }

        internal void ApplyFromTrigger(BindableObject target)
        {
            if (Property == null)
            {
                return;
            }
            _originals.Remove(target);
            _originals.Add(target, new OriginalValue { IsSet = target.IsSet(Property), Value = target.GetValue(Property) });
            if (Value is BindingBase binding)
            {
                target.SetBinding(Property, binding);
            }
            else if (Value is DynamicResource dynamic && target is Element element)
            {
                element.SetDynamicResource(Property, dynamic.Key);
            }
            else
            {
                target.SetValueFromTrigger(Property, Value);
            }
        }

        internal void UnapplyFromTrigger(BindableObject target)
        {
            if (Property == null || !_originals.TryGetValue(target, out var original))
            {
                return;
            }
            _originals.Remove(target);
            if (Value is BindingBase)
            {
                target.RemoveBinding(Property);
            }
            if (original.IsSet)
            {
                target.SetValueFromTrigger(Property, original.Value);
            }
            else
            {
                target.ClearValue(Property);
            }
        }

        sealed class OriginalValue
        {
            public bool IsSet;
            public object Value;
        }
    }
}
