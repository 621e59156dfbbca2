// Part of the Xamarin.Forms stand-in: the name scope the XAML loader fills and FindByName searches.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.Internals
{
    /// <summary>
    /// Unlike Xamarin.Forms, names cannot be unregistered here, so a name stays taken for the
    /// scope's life.
    /// </summary>
    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope),
            typeof(NameScope), null);

        readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public static INameScope GetNameScope(BindableObject bindable)
        {
            return (INameScope)bindable.GetValue(NameScopeProperty);
        }

        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            bindable.SetValue(NameScopeProperty, value);
        }

        public object FindByName(string name)
        {
            return _names.TryGetValue(name, out var value) ? value : null;
        }

        public void RegisterName(string name, object scopedElement)
        {
            if (_names.ContainsKey(name))
            {
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope", nameof(name));
            }
            _names[name] = scopedElement;
        }
    }
}
