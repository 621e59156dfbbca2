// Part of the Xamarin.Forms stand-in: the Behaviors/Triggers collections, attaching what is added to their owner.
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    internal sealed class AttachedCollection<T> : ObservableCollection<T> where T : IAttachedObject
    {
        readonly BindableObject _owner;

        public AttachedCollection(BindableObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.AttachTo(_owner);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.DetachFrom(_owner);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            old.DetachFrom(_owner);
            item.AttachTo(_owner);
        }

        protected override void ClearItems()
        {
            var items = new T[Count];
            CopyTo(items, 0);
            base.ClearItems();
            foreach (var item in items)
            {
                item.DetachFrom(_owner);
            }
        }
    }
}
