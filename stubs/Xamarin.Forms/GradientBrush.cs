// Part of the Xamarin.Forms stand-in: a brush made of gradient stops (they take the brush's binding context).
using System.Collections.Specialized;

namespace Xamarin.Forms
{
    [ContentProperty("GradientStops")]
    public abstract class GradientBrush : Brush
    {
        public static readonly BindableProperty GradientStopsProperty = BindableProperty.Create(nameof(GradientStops), typeof(GradientStopCollection),
            typeof(GradientBrush), null, defaultValueCreator: b => ((GradientBrush)b).CreateStops(),
            propertyChanged: (b, o, n) => ((GradientBrush)b).OnStopsChanged((GradientStopCollection)o, (GradientStopCollection)n));

        public GradientStopCollection GradientStops
        {
            get => (GradientStopCollection)GetValue(GradientStopsProperty);
            set => SetValue(GradientStopsProperty, value);
        }

        GradientStopCollection CreateStops()
        {
            var stops = new GradientStopCollection();
            stops.CollectionChanged += OnStopsCollectionChanged;
            return stops;
        }

        void OnStopsChanged(GradientStopCollection oldStops, GradientStopCollection newStops)
        {
            if (oldStops != null)
            {
                oldStops.CollectionChanged -= OnStopsCollectionChanged;
                foreach (var stop in oldStops)
                {
                    RemoveInternalChild(stop);
                }
            }
            if (newStops != null)
            {
                newStops.CollectionChanged += OnStopsCollectionChanged;
                foreach (var stop in newStops)
                {
                    AddInternalChild(stop);
                }
            }
        }

        /// <summary>
        /// Unlike Xamarin.Forms, which raises InvalidGradientBrushRequested when stops are added,
        /// removed or changed, this stub only reparents the stops.
        /// </summary>
        void OnStopsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (GradientStop stop in e.OldItems)
                {
                    RemoveInternalChild(stop);
                }
            }
            if (e.NewItems != null)
            {
                foreach (GradientStop stop in e.NewItems)
                {
                    AddInternalChild(stop);
                }
            }
        }
    }
}
