// Part of the Xamarin.Forms stand-in: Trigger, active while a property of its element has a value.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    [ContentProperty("Setters")]
    public sealed class Trigger : TriggerBase
    {
        readonly ConditionalWeakTable<BindableObject, PropertyChangedEventHandler> _handlers =
            new ConditionalWeakTable<BindableObject, PropertyChangedEventHandler>();

        public Trigger(Type targetType) : base(targetType)
        {
        }

        public BindableProperty Property { get; set; }

        public object Value { get; set; }

        internal override void OnAttachedTo(BindableObject bindable)
        {
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (Property != null && e.PropertyName == Property.PropertyName)
                {
                    Evaluate(bindable);
                }
            };
            _handlers.Remove(bindable);
            _handlers.Add(bindable, handler);
            bindable.PropertyChanged += handler;
            Evaluate(bindable);
        }

        internal override void OnDetachingFrom(BindableObject bindable)
        {
            if (_handlers.TryGetValue(bindable, out var handler))
            {
                bindable.PropertyChanged -= handler;
                _handlers.Remove(bindable);
            }
        }

        void Evaluate(BindableObject bindable)
        {
            if (Property != null)
            {
                SetActive(bindable, ValuesMatch(bindable.GetValue(Property), Value));
            }
        }
    }
}
