/*
 * Attached LineColor property that any bindable element can carry, defaulting to Color.Default;
 * the getter and setter only read and store the value.
 */
using Xamarin.Forms;

namespace ebank.Behaviors
{
    public static class LineColorBehavior
    {
        public static readonly BindableProperty LineColorProperty =
            BindableProperty.CreateAttached("LineColor", typeof(Color), typeof(LineColorBehavior), Color.Default);

        public static Color GetLineColor(BindableObject view)
        {
            return (Color)view.GetValue(LineColorProperty);
        }

        public static void SetLineColor(BindableObject view, Color value)
        {
            view.SetValue(LineColorProperty, value);
        }
    }
}
