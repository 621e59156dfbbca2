// Part of the Xamarin.Forms stand-in: the argument of DatePicker.DateSelected.
using System;

namespace Xamarin.Forms
{
    public class DateChangedEventArgs : EventArgs
    {
        public DateTime NewDate { get; }
    }
}
