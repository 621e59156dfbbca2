// Part of the Xamarin.Forms stand-in: Element, a node of the element tree (parent, logical children, names, resources).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        readonly List<Element> _logicalChildren = new List<Element>();
        readonly List<Element> _internalChildren = new List<Element>();
        Element _parent;

        public event EventHandler<ElementEventArgs> ChildAdded;

        public string StyleId { get; set; }

        // The tree a host walks: a layout's children, a page's or view's content, realised item views, toolbar items.
        public IReadOnlyList<Element> LogicalChildren => _logicalChildren;

        public Element Parent
        {
            get => _parent;
            // No PropertyChanging is raised before the new parent is stored, unlike Xamarin.Forms,
            // which raises it for Parent.
            set
            {
                if (_parent == value)
                {
                    return;
                }
                _parent = value;
                if (value != null)
                {
                    SetInheritedBindingContext(this, value.BindingContext);
                }
                else
                {
                    SetInheritedBindingContext(this, null);
                }
                RefreshResources();
                OnPropertyChanged(nameof(Parent));
            }
        }

        /// <summary>
        /// With no name scope on this element or any ancestor this gives null, where Xamarin.Forms
        /// throws InvalidOperationException.
        /// </summary>
        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var scope = NameScope.GetNameScope(e);
                if (scope != null)
                {
                    return scope.FindByName(name);
                }
            }
            return null;
        }

        /// <summary>
        /// Within this class the value is read again only by RefreshResources, which runs when
        /// Parent changes, whereas Xamarin.Forms listens for the resource being added or changed.
        /// </summary>
        public void SetDynamicResource(BindableProperty property, string key)
        {
            SetDynamicResourceKey(property, key);
            if (TryGetResource(key, out var value))
            {
                SetValueFromDynamicResource(property, value);
            }
        }

        public bool TryGetResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var resources = e.GetOwnResources();
                if (resources != null && resources.TryGetValue(key, out value))
                {
                    return true;
                }
                if (e is Application)
                {
                    value = null;
                    return false;
                }
            }
            var appResources = Application.Current?.GetOwnResources();
            if (appResources != null && appResources.TryGetValue(key, out value))
            {
                return true;
            }
            value = null;
            return false;
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        /// <summary>
        /// No ChildRemoved event is raised here, unlike Xamarin.Forms, and the parent is cleared
        /// only while it still points at this element.
        /// </summary>
        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            if (child.Parent == this)
            {
                child.Parent = null;
            }
        }

        protected override void OnBindingContextChanged()
        {
            var context = BindingContext;
            foreach (var child in AllChildren())
            {
                SetInheritedBindingContext(child, context);
            }
            base.OnBindingContextChanged();
        }

        protected internal void AddLogicalChild(Element child)
        {
            InsertLogicalChild(_logicalChildren.Count, child);
        }

        protected internal void InsertLogicalChild(int index, Element child)
        {
            if (child == null || _logicalChildren.Contains(child))
            {
                return;
            }
            _logicalChildren.Insert(Math.Min(Math.Max(index, 0), _logicalChildren.Count), child);
            OnChildAdded(child);
        }

        protected internal void RemoveLogicalChild(Element child)
        {
            if (child == null)
            {
                return;
            }
            int index = _logicalChildren.IndexOf(child);
            if (index < 0)
            {
                return;
            }
            _logicalChildren.RemoveAt(index);
            OnChildRemoved(child, index);
        }

        protected internal void ClearLogicalChildren()
        {
            foreach (var child in _logicalChildren.ToList())
            {
                RemoveLogicalChild(child);
            }
        }

        // Children that take this element's binding context and resources but are not part of the walked tree
        // (gesture recognizers, menu items of a cell, the flyout page's title view...).
        internal void AddInternalChild(Element child)
        {
            if (child == null || _internalChildren.Contains(child))
            {
                return;
            }
            _internalChildren.Add(child);
            child.Parent = this;
        }

        internal void RemoveInternalChild(Element child)
        {
            if (child == null)
            {
                return;
            }
            bool removed = _internalChildren.Remove(child) | _logicalChildren.Remove(child);
            if (removed && child.Parent == this)
            {
                child.Parent = null;
            }
        }

        // Moves a child between the walked tree and the hidden children without changing its parent
        // (a page container lists only the pages on screen).
        internal void SetChildShown(Element child, bool shown, int index = -1)
        {
            if (shown)
            {
                if (_logicalChildren.Contains(child))
                {
                    return;
                }
                _internalChildren.Remove(child);
                _logicalChildren.Insert(index < 0 || index > _logicalChildren.Count ? _logicalChildren.Count : index, child);
            }
            else if (_logicalChildren.Remove(child) && !_internalChildren.Contains(child))
            {
                _internalChildren.Add(child);
            }
        }

        internal IEnumerable<Element> AllChildren()
        {
            return _logicalChildren.Concat(_internalChildren).ToList();
        }

        internal virtual ResourceDictionary GetOwnResources()
        {
            return null;
        }

        internal virtual void OnResourcesRefreshed()
        {
        }

        internal void RefreshResources()
        {
            foreach (var pair in DynamicResources)
            {
                if (TryGetResource(pair.Value, out var value))
                {
                    SetValueFromDynamicResource(pair.Key, value);
                }
            }
            OnResourcesRefreshed();
            foreach (var child in AllChildren())
            {
                child.RefreshResources();
            }
        }
    }
}
