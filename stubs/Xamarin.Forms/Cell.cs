// Part of the Xamarin.Forms stand-in: Cell, a row of a ListView.
using System;

namespace Xamarin.Forms
{
    public abstract class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        /// <summary>
        /// Never raised in this stub; Xamarin.Forms raises it when the cell appears.
        /// </summary>
        public event EventHandler Appearing;

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }
    }
}
