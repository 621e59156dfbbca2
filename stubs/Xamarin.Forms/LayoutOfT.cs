// Part of the Xamarin.Forms stand-in: Layout<T>, a layout whose Children are its logical children.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        readonly ObservableCollection<T> _children = new ObservableCollection<T>();

        protected Layout()
        {
            _children.CollectionChanged += OnChildrenChanged;
        }

        public IList<T> Children => _children;

        void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var current = new HashSet<Element>(_children);
            foreach (var child in LogicalChildren.Where(c => c is T && !current.Contains(c)).ToList())
            {
                RemoveLogicalChild(child);
            }
            for (int i = 0; i < _children.Count; i++)
            {
                var child = _children[i];
                if (!LogicalChildren.Contains(child))
                {
                    InsertLogicalChild(i, child);
                }
                else if (LogicalChildren[i] != child)
                {
                    RemoveLogicalChild(child);
                    InsertLogicalChild(i, child);
                }
            }
        }
    }
}
