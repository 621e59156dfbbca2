// Part of the Xamarin.Forms stand-in: the argument of ListView.ItemTapped.
using System;

namespace Xamarin.Forms
{
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }
}
