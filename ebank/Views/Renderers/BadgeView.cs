/*
 * A small badge drawn as a Grid that holds one Frame, whose content is a centred Label. Four
 * bindable properties carry the text, text colour, badge colour and font size. Each property's
 * propertyChanged callback copies the new value straight onto the inner label or frame. The
 * constructor seeds those controls from the properties' defaults: empty text, white on red, size
 * 10.
 */
using Xamarin.Forms;

namespace ebank.Views.Renderers
{
    public class BadgeView : Grid
    {
        /// <summary>
        /// A callback fires only when a value changes, so defaults never reach the controls through
        /// it; the constructor copies them instead. Callbacks can run only after construction, so
        /// _label and _badge are set by then.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), string.Empty,
                propertyChanged: (b, o, n) => ((BadgeView)b)._label.Text = (string)n);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BadgeView), Color.White,
                propertyChanged: (b, o, n) => ((BadgeView)b)._label.TextColor = (Color)n);

        public static readonly BindableProperty BadgeColorProperty =
            BindableProperty.Create(nameof(BadgeColor), typeof(Color), typeof(BadgeView), Color.Red,
                propertyChanged: (b, o, n) => ((BadgeView)b)._badge.BackgroundColor = (Color)n);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(BadgeView), 10d,
                propertyChanged: (b, o, n) => ((BadgeView)b)._label.FontSize = (double)n);

        /// <summary>
        /// Both inner controls are created once in the constructor; the property callbacks update
        /// them in place and never replace them.
        /// </summary>
        readonly Frame _badge;
        readonly Label _label;

        public BadgeView()
        {
            // Nothing is set yet, so these getters return the defaults declared on the bindable
            // properties.
            _label = new Label
            {
                Text = Text,
                TextColor = TextColor,
                FontSize = FontSize,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The frame's corner radius is 8, with 4 units of horizontal and 1 of vertical padding
            // around the label.
            _badge = new Frame
            {
                BackgroundColor = BadgeColor,
                CornerRadius = 8,
                HasShadow = false,
                Padding = new Thickness(4, 1),
                Content = _label
            };
            Children.Add(_badge);
        }

        /// <summary>
        /// Lets XAML give FontSize as a named size such as Small as well as a plain number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color BadgeColor
        {
            get => (Color)GetValue(BadgeColorProperty);
            set => SetValue(BadgeColorProperty, value);
        }
    }
}
