// Part of the Xamarin.Forms stand-in: the argument of Focused.
using System;

namespace Xamarin.Forms
{
    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public bool IsFocused { get; }

        public VisualElement VisualElement { get; }
    }
}
