// Part of the Xamarin.Forms stand-in: CarouselView, items shown one at a time (SelectItemAt(n) is the user swiping to item n).
using System;

namespace Xamarin.Forms
{
    public class CarouselView : ItemsView
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CarouselView)b).OnPositionChanged((int)o, (int)n));

        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CarouselView)b).OnCurrentItemChanged(o, n));

        /// <summary>
        /// The indicator only gets Count and Position copied when items are realized or the
        /// position changes; Xamarin.Forms instead binds the indicator's position and items source
        /// to this view.
        /// </summary>
        public static readonly BindableProperty IndicatorViewProperty = BindableProperty.Create(nameof(IndicatorView), typeof(IndicatorView), typeof(CarouselView), null, propertyChanged: (b, o, n) => ((CarouselView)b).OnItemsRealized());

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public IndicatorView IndicatorView
        {
            get => (IndicatorView)GetValue(IndicatorViewProperty);
            set => SetValue(IndicatorViewProperty, value);
        }

        public void SelectItemAt(int index)
        {
            if (index < 0 || index >= Items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            Position = index;
        }

        internal override void OnItemsRealized()
        {
            if (IndicatorView != null)
            {
                IndicatorView.Count = Items.Count;
                IndicatorView.Position = Position;
            }
            if (Items.Count == 0)
            {
                CurrentItem = null;
            }
            else if (Position >= Items.Count)
            {
                Position = Items.Count - 1;
            }
            else
            {
                CurrentItem = Items[Math.Max(Position, 0)];
            }
        }

        void OnPositionChanged(int oldPosition, int newPosition)
        {
            if (newPosition >= 0 && newPosition < Items.Count)
            {
                CurrentItem = Items[newPosition];
            }
            if (IndicatorView != null)
            {
                IndicatorView.Position = newPosition;
            }
        }

        void OnCurrentItemChanged(object oldItem, object newItem)
        {
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Equals(Items[i], newItem))
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                Position = index;
            }
        }
    }
}
