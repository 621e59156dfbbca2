// Part of the Xamarin.Forms stand-in: one binding applied to one target property; follows the path's objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    internal sealed class BindingExpression
    {
        readonly BindableObject _target;
        readonly BindableProperty _property;
        readonly List<PathStep> _steps;
        readonly List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>> _subscriptions =
            new List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>>();
        bool _pushing;
        bool _applied;

        public BindingExpression(BindableObject target, BindableProperty property, BindingBase binding)
        {
            _target = target;
            _property = property;
            Binding = binding;
            Mode = binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;
            _steps = PathStep.Parse((binding as Binding)?.Path);
        }

        public BindingBase Binding { get; }

        public BindingMode Mode { get; }

        public void Apply()
        {
            Unsubscribe();
            _applied = true;
            object source = ResolveSource();
            if (Mode == BindingMode.OneWayToSource)
            {
                SubscribeAlongPath(source, true);
                PushToSource(_target.GetValue(_property));
                return;
            }
            object value = Evaluate(source, out bool resolved);
            if (!resolved)
            {
                // An unresolved path gives the property's DefaultValue; Xamarin.Forms uses the
                // binding's FallbackValue first, which this stub's bindings do not have.
                _target.SetValueFromBinding(_property, _property.DefaultValue);
                return;
            }
            // A null result is passed on as it is; Xamarin.Forms would swap it for the binding's
            // TargetNullValue, which this stub lacks.
            value = Binding.GetSourceValue(value, _property.ReturnType);
            if (value == BindableProperty.UnsetValue)
            {
                return;
            }
            _target.SetValueFromBinding(_property, value);
        }

        public void Unapply()
        {
            _applied = false;
            Unsubscribe();
        }

        public void PushToSource(object value)
        {
            if (!_applied || (Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource))
            {
                return;
            }
            object current = ResolveSource();
            if (current == null || _steps.Count == 0)
            {
                return;
            }
            for (int i = 0; i < _steps.Count - 1 && current != null; i++)
            {
                current = _steps[i].GetValue(current, out _);
            }
            if (current == null)
            {
                return;
            }
            var last = _steps[_steps.Count - 1];
            var sourceType = last.GetValueType(current);
            if (sourceType == null)
            {
                return;
            }
            if (Binding is Binding binding)
            {
                value = binding.GetTargetValue(value, sourceType);
            }
            if (!ValueConversion.TryConvert(ref value, sourceType))
            {
                return;
            }
            _pushing = true;
            try
            {
                last.SetValue(current, value);
            }
            finally
            {
                _pushing = false;
            }
        }

        object ResolveSource()
        {
            var binding = Binding as Binding;
            if (binding?.Source != null)
            {
                if (binding.Source is RelativeBindingSource relative)
                {
                    return relative.Resolve(_target);
                }
                return binding.Source;
            }
            return _target.GetContextForBinding(_property);
        }

        object Evaluate(object source, out bool resolved)
        {
            object current = source;
            if (current == null)
            {
                resolved = false;
                return null;
            }
            for (int i = 0; i < _steps.Count; i++)
            {
                Subscribe(current, _steps[i]);
                current = _steps[i].GetValue(current, out bool found);
                if (!found)
                {
                    resolved = false;
                    return null;
                }
                if (current == null && i < _steps.Count - 1)
                {
                    resolved = false;
                    return null;
                }
            }
            resolved = true;
            return current;
        }

        void SubscribeAlongPath(object source, bool excludeLast)
        {
            object current = source;
            int count = excludeLast ? _steps.Count - 1 : _steps.Count;
            for (int i = 0; i < count && current != null; i++)
            {
                Subscribe(current, _steps[i]);
                current = _steps[i].GetValue(current, out _);
            }
        }

        void Subscribe(object part, PathStep step)
        {
            if (!(part is INotifyPropertyChanged notifier))
            {
                return;
            }
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (_pushing || !_applied || !step.Matches(e.PropertyName))
                {
                    return;
                }
                if (Device.IsInvokeRequired)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (_applied)
                        {
                            Apply();
                        }
                    });
                    return;
                }
                Apply();
            };
            notifier.PropertyChanged += handler;
            _subscriptions.Add(new KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>(notifier, handler));
        }

        void Unsubscribe()
        {
            foreach (var pair in _subscriptions)
            {
                pair.Key.PropertyChanged -= pair.Value;
            }
            _subscriptions.Clear();
        }

        sealed class PathStep
        {
            string _name;
            string _index;

            public static List<PathStep> Parse(string path)
            {
                var steps = new List<PathStep>();
                if (string.IsNullOrWhiteSpace(path))
                {
                    return steps;
                }
                foreach (var raw in path.Trim().Split('.'))
                {
                    var part = raw.Trim();
                    if (part.Length == 0)
                    {
                        continue;
                    }
                    int open = part.IndexOf('[');
                    if (open < 0)
                    {
                        steps.Add(new PathStep { _name = part });
                        continue;
                    }
                    if (open > 0)
                    {
                        steps.Add(new PathStep { _name = part.Substring(0, open).Trim() });
                    }
                    while (open >= 0)
                    {
                        int close = part.IndexOf(']', open);
                        if (close < 0)
                        {
                            throw new ArgumentException("Invalid binding path: " + path);
                        }
                        steps.Add(new PathStep { _index = part.Substring(open + 1, close - open - 1).Trim() });
                        open = part.IndexOf('[', close);
                    }
                }
                return steps;
            }

            public bool Matches(string propertyName)
            {
                if (string.IsNullOrEmpty(propertyName))
                {
                    return true;
                }
                if (_name != null)
                {
                    return propertyName == _name;
                }
                return propertyName == "Item[]" || propertyName == "Item" || propertyName == "Item[" + _index + "]" || propertyName == "Count";
            }

            public object GetValue(object obj, out bool found)
            {
                found = true;
                if (_name != null)
                {
                    var property = FindProperty(obj.GetType(), _name);
                    if (property == null || property.GetMethod == null)
                    {
                        found = false;
                        return null;
                    }
                    return property.GetValue(obj);
                }
                if (obj is Array array && int.TryParse(_index, out int arrayIndex))
                {
                    if (arrayIndex < 0 || arrayIndex >= array.Length)
                    {
                        found = false;
                        return null;
                    }
                    return array.GetValue(arrayIndex);
                }
                var indexer = FindIndexer(obj.GetType(), out object key);
                if (indexer != null)
                {
                    try
                    {
                        return indexer.GetValue(obj, new[] { key });
                    }
                    catch (TargetInvocationException)
                    {
                        found = false;
                        return null;
                    }
                }
                if (obj is IList list && int.TryParse(_index, out int listIndex))
                {
                    if (listIndex < 0 || listIndex >= list.Count)
                    {
                        found = false;
                        return null;
                    }
                    return list[listIndex];
                }
                if (obj is IDictionary dictionary)
                {
                    return dictionary.Contains(_index) ? dictionary[_index] : null;
                }
                found = false;
                return null;
            }

            public Type GetValueType(object obj)
            {
                if (_name != null)
                {
                    var property = FindProperty(obj.GetType(), _name);
                    return property?.SetMethod != null ? property.PropertyType : null;
                }
                var indexer = FindIndexer(obj.GetType(), out _);
                if (indexer?.SetMethod != null)
                {
                    return indexer.PropertyType;
                }
                return obj is IList || obj is IDictionary ? typeof(object) : null;
            }

            public void SetValue(object obj, object value)
            {
                if (_name != null)
                {
                    FindProperty(obj.GetType(), _name).SetValue(obj, value);
                    return;
                }
                var indexer = FindIndexer(obj.GetType(), out object key);
                if (indexer?.SetMethod != null)
                {
                    indexer.SetValue(obj, value, new[] { key });
                }
                else if (obj is IList list && int.TryParse(_index, out int listIndex))
                {
                    list[listIndex] = value;
                }
                else if (obj is IDictionary dictionary)
                {
                    dictionary[_index] = value;
                }
            }

            static PropertyInfo FindProperty(Type type, string name)
            {
                for (var t = type; t != null; t = t.GetTypeInfo().BaseType)
                {
                    var property = t.GetTypeInfo().DeclaredProperties.FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0
                        && (p.GetMethod == null || !p.GetMethod.IsStatic));
                    if (property != null)
                    {
                        return property;
                    }
                }
                return type.GetRuntimeProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
            }

            PropertyInfo FindIndexer(Type type, out object key)
            {
                var indexers = type.GetRuntimeProperties().Where(p => p.GetIndexParameters().Length == 1).ToList();
                if (int.TryParse(_index, out int number))
                {
                    var intIndexer = indexers.FirstOrDefault(p => p.GetIndexParameters()[0].ParameterType == typeof(int));
                    if (intIndexer != null)
                    {
                        key = number;
                        return intIndexer;
                    }
                }
                var stringIndexer = indexers.FirstOrDefault(p => p.GetIndexParameters()[0].ParameterType == typeof(string));
                if (stringIndexer != null)
                {
                    key = _index;
                    return stringIndexer;
                }
                var objectIndexer = indexers.FirstOrDefault(p => p.GetIndexParameters()[0].ParameterType == typeof(object));
                key = _index;
                return objectIndexer;
            }
        }
    }
}
