// Part of the Xamarin.Forms stand-in: BindableObject, the store of bindable values, bindings and the binding context.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), null, propertyChanged: (b, o, n) => b.OnBindingContextPropertyChanged());

        readonly Dictionary<BindableProperty, PropertySlot> _slots = new Dictionary<BindableProperty, PropertySlot>();
        object _inheritedContext;
        bool _bindingContextSetLocally;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }
            if (_slots.TryGetValue(property, out var slot))
            {
                if (slot.HasValue)
                {
                    return slot.Value;
                }
                if (slot.HasCreatedDefault)
                {
                    return slot.CreatedDefault;
                }
            }
            if (property.DefaultValueCreator != null)
            {
                slot = GetOrCreateSlot(property);
                slot.CreatedDefault = property.DefaultValueCreator(this);
                slot.HasCreatedDefault = true;
                return slot.CreatedDefault;
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }
            if (property.IsReadOnly)
            {
                throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            }
            SetValueCore(property, value, SetFlags.ClearOneWayBindings | SetFlags.ClearDynamicResource);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value)
        {
            if (propertyKey == null)
            {
                throw new ArgumentNullException(nameof(propertyKey));
            }
            SetValueCore(propertyKey.BindableProperty, value, SetFlags.ClearOneWayBindings | SetFlags.ClearDynamicResource);
        }

        public void ClearValue(BindableProperty property)
        {
            if (property.IsReadOnly)
            {
                throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            }
            ClearValueCore(property, false);
        }

        public bool IsSet(BindableProperty property)
        {
            return _slots.TryGetValue(property, out var slot) && slot.HasValue;
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null)
            {
                throw new ArgumentNullException(nameof(targetProperty));
            }
            if (binding == null)
            {
                throw new ArgumentNullException(nameof(binding));
            }
            var slot = GetOrCreateSlot(targetProperty);
            slot.Binding?.Unapply();
            slot.DynamicResourceKey = null;
            if (targetProperty == BindingContextProperty)
            {
                _bindingContextSetLocally = true;
            }
            var expression = new BindingExpression(this, targetProperty, binding);
            slot.Binding = expression;
            expression.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                slot.Binding.Unapply();
                slot.Binding = null;
            }
        }

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            bindable._inheritedContext = value;
            if (bindable._slots.TryGetValue(BindingContextProperty, out var slot) && slot.Binding != null)
            {
                slot.Binding.Apply();
                return;
            }
            if (bindable._bindingContextSetLocally)
            {
                return;
            }
            bindable.SetValueCore(BindingContextProperty, value, SetFlags.Inherited);
        }

        protected void ApplyBindings()
        {
            foreach (var pair in _slots.ToList())
            {
                if (pair.Key != BindingContextProperty && pair.Value.Binding != null)
                {
                    pair.Value.Binding.Apply();
                }
            }
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal object GetContextForBinding(BindableProperty property)
        {
            return property == BindingContextProperty ? _inheritedContext : BindingContext;
        }

        internal void SetValueFromBinding(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.FromBinding);
        }

        internal void SetValueFromStyle(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.FromStyle);
        }

        internal void ClearValueFromStyle(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var slot) && slot.HasValue && slot.FromStyle)
            {
                ClearValueCore(property, true);
            }
        }

        internal bool IsSetLocally(BindableProperty property)
        {
            return _slots.TryGetValue(property, out var slot) && ((slot.HasValue && !slot.FromStyle) || slot.Binding != null || slot.DynamicResourceKey != null);
        }

        internal void SetDynamicResourceKey(BindableProperty property, string key)
        {
            var slot = GetOrCreateSlot(property);
            slot.Binding?.Unapply();
            slot.Binding = null;
            slot.DynamicResourceKey = key;
        }

        internal IEnumerable<KeyValuePair<BindableProperty, string>> DynamicResources
        {
            get
            {
                return _slots.Where(p => p.Value.DynamicResourceKey != null)
                    .Select(p => new KeyValuePair<BindableProperty, string>(p.Key, p.Value.DynamicResourceKey)).ToList();
            }
        }

        internal void SetValueFromDynamicResource(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.None);
        }

        internal void SetValueFromTrigger(BindableProperty property, object value)
        {
            SetValueCore(property, value, SetFlags.None);
        }

        void OnBindingContextPropertyChanged()
        {
            ApplyBindings();
            OnBindingContextChanged();
        }

        void SetValueCore(BindableProperty property, object value, SetFlags flags)
        {
            bool fromStyle = (flags & SetFlags.FromStyle) != 0;
            bool fromBinding = (flags & SetFlags.FromBinding) != 0;
            var slot = GetOrCreateSlot(property);
            if (fromStyle && slot.HasValue && !slot.FromStyle)
            {
                return;
            }
            if (fromStyle && (slot.Binding != null || slot.DynamicResourceKey != null))
            {
                return;
            }
            if (!ValueConversion.TryConvert(ref value, property))
            {
                if ((flags & SetFlags.ClearOneWayBindings) == 0)
                {
                    return;
                }
                throw new ArgumentException($"Value was an invalid value for {property.PropertyName}", nameof(value));
            }
            if (property.CoerceValue != null)
            {
                value = property.CoerceValue(this, value);
            }
            if (property == BindingContextProperty && (flags & SetFlags.Inherited) == 0)
            {
                _bindingContextSetLocally = true;
            }
            object original = GetValue(property);
            bool same = property == BindingContextProperty ? ReferenceEquals(original, value) : Equals(original, value);
            if (!same)
            {
                // Only the property's own changing callback runs here; Xamarin.Forms also raises
                // the object's PropertyChanging event through OnPropertyChanging before a value
                // changes, and this stub has neither that event nor that override point.
                property.PropertyChanging?.Invoke(this, original, value);
            }
            slot.Value = value;
            slot.HasValue = true;
            slot.FromStyle = fromStyle;
            if ((flags & SetFlags.ClearDynamicResource) != 0)
            {
                slot.DynamicResourceKey = null;
            }
            var binding = slot.Binding;
            if (binding != null && (flags & SetFlags.ClearOneWayBindings) != 0 && binding.Mode == BindingMode.OneWay)
            {
                binding.Unapply();
                slot.Binding = null;
                binding = null;
            }
            if (!same)
            {
                if (binding != null && !fromBinding)
                {
                    binding.PushToSource(value);
                }
                OnPropertyChanged(property.PropertyName);
                property.PropertyChanged?.Invoke(this, original, value);
            }
        }

        void ClearValueCore(BindableProperty property, bool fromStyle)
        {
            if (!_slots.TryGetValue(property, out var slot) || !slot.HasValue)
            {
                return;
            }
            object original = slot.Value;
            slot.HasValue = false;
            slot.FromStyle = false;
            slot.Value = null;
            if (property == BindingContextProperty)
            {
                _bindingContextSetLocally = false;
                slot.HasValue = _inheritedContext != null;
                slot.Value = _inheritedContext;
            }
            object value = GetValue(property);
            if (Equals(original, value))
            {
                return;
            }
            property.PropertyChanging?.Invoke(this, original, value);
            OnPropertyChanged(property.PropertyName);
            property.PropertyChanged?.Invoke(this, original, value);
        }

        PropertySlot GetOrCreateSlot(BindableProperty property)
        {
            if (!_slots.TryGetValue(property, out var slot))
            {
                slot = new PropertySlot();
                _slots.Add(property, slot);
            }
            return slot;
        }

        [Flags]
        enum SetFlags
        {
            None = 0,
            ClearOneWayBindings = 1,
            ClearDynamicResource = 2,
            FromStyle = 4,
            FromBinding = 8,
            Inherited = 16
        }

        sealed class PropertySlot
        {
            public object Value;
            public bool HasValue;
            public bool FromStyle;
            public object CreatedDefault;
            public bool HasCreatedDefault;
            public BindingExpression Binding;
            public string DynamicResourceKey;
        }
    }
}
