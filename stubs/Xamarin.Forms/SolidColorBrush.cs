// Part of the Xamarin.Forms stand-in: a one-color brush.
namespace Xamarin.Forms
{
    public class SolidColorBrush : Brush
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush), Color.Default);

        /// <summary>
        /// Unlike Xamarin.Forms, this stub has no parameterless constructor.
        /// </summary>
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
    }
}
