// Part of the Xamarin.Forms stand-in: DataTrigger, active while a bound value equals Value.
using System;

namespace Xamarin.Forms
{
    [ContentProperty("Setters")]
    public sealed class DataTrigger : TriggerBase
    {
        readonly BindableProperty _boundValueProperty;

        public DataTrigger(Type targetType) : base(targetType)
        {
            _boundValueProperty = BindableProperty.CreateAttached("DataTriggerBoundValue", typeof(object), typeof(DataTrigger), null,
                propertyChanged: (b, o, n) => SetActive(b, ValuesMatch(n, Value)));
        }

        public BindingBase Binding { get; set; }

        public object Value { get; set; }

        internal override void OnAttachedTo(BindableObject bindable)
        {
            if (Binding != null)
            {
                bindable.SetBinding(_boundValueProperty, Binding);
                SetActive(bindable, ValuesMatch(bindable.GetValue(_boundValueProperty), Value));
            }
        }

        internal override void OnDetachingFrom(BindableObject bindable)
        {
            bindable.RemoveBinding(_boundValueProperty);
        }
    }
}
