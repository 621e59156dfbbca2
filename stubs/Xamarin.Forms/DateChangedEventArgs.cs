// Part of the Xamarin.Forms stand-in: the argument of DatePicker.DateSelected.
using System;

namespace Xamarin.Forms
{
    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
        {
            OldDate = oldDate;
            NewDate = newDate;
        }

        public DateTime OldDate { get; }

        public DateTime NewDate { get; }
    }
}
