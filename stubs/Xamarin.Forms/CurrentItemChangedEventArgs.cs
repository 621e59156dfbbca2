// Part of the Xamarin.Forms stand-in: the argument of CarouselView.CurrentItemChanged.
using System;

namespace Xamarin.Forms
{
    public class CurrentItemChangedEventArgs : EventArgs
    {
        public CurrentItemChangedEventArgs(object previousItem, object currentItem)
        {
            PreviousItem = previousItem;
            CurrentItem = currentItem;
        }

        public object PreviousItem { get; }

        public object CurrentItem { get; }
    }
}
