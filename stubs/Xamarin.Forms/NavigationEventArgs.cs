// Part of the Xamarin.Forms stand-in: the argument of NavigationPage's Pushed/Popped/PoppedToRoot.
using System;

namespace Xamarin.Forms
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page)
        {
            Page = page;
        }

        public Page Page { get; }
    }
}
