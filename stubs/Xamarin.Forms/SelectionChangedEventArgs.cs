// Part of the Xamarin.Forms stand-in: the argument of SelectionChanged (the selection before and after).
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        {
            PreviousSelection = previousSelection;
            CurrentSelection = currentSelection;
        }

        public IReadOnlyList<object> PreviousSelection { get; }

        public IReadOnlyList<object> CurrentSelection { get; }
    }
}
