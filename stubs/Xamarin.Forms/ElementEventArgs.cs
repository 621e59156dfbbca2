// Part of the Xamarin.Forms stand-in: the argument of ChildAdded/ChildRemoved.
using System;

namespace Xamarin.Forms
{
    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element)
        {
            Element = element;
        }

        public Element Element { get; }
    }
}
