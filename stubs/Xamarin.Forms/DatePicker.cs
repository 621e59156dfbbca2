// Part of the Xamarin.Forms stand-in: DatePicker (set Date to pick).
using System;

namespace Xamarin.Forms
{
    public class DatePicker : View
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DatePicker), DateTime.Today, BindingMode.TwoWay, coerceValue: (b, v) => ((DatePicker)b).CoerceDate((DateTime)v));

        /// <summary>
        /// Changing MinimumDate or MaximumDate here leaves a Date already set as it is, whereas
        /// Xamarin.Forms moves Date inside the new limit and rejects a minimum above the maximum.
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DatePicker), new DateTime(1900, 1, 1));

        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DatePicker), new DateTime(2100, 12, 31));

        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(DatePicker), "d");

        public DateTime Date
        {
            get => (DateTime)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public DateTime MinimumDate
        {
            get => (DateTime)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public DateTime MaximumDate
        {
            get => (DateTime)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        object CoerceDate(DateTime value)
        {
            var date = value.Date;
            if (date < MinimumDate)
            {
                return MinimumDate;
            }
            if (date > MaximumDate)
            {
                return MaximumDate;
            }
            return date;
        }
    }
}
