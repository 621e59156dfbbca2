/*
 * Shows text cut to three lines with tail truncation, plus an underlined toggle label; when
 * Expanded is true the full text wraps by word. The three bindable properties push new values
 * straight into the inner labels and the tap recognizer through change callbacks. A tap on either
 * label runs Command. The control never changes Expanded itself, so whoever handles the command
 * must update the bound Expanded value.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.Views.CustomControls
{
    public class LargeTextLabel : ContentView
    {
        const int CollapsedLines = 3;

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(LargeTextLabel), string.Empty,
                propertyChanged: (b, o, n) => ((LargeTextLabel)b)._text.Text = (string)n);

        public static readonly BindableProperty ExpandedProperty =
            BindableProperty.Create(nameof(Expanded), typeof(bool), typeof(LargeTextLabel), false,
                propertyChanged: (b, o, n) => ((LargeTextLabel)b).UpdateExpanded());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(LargeTextLabel), null,
                propertyChanged: (b, o, n) => ((LargeTextLabel)b)._tap.Command = (ICommand)n);

        readonly Label _text;
        readonly Label _toggle;
        /// <summary>
        /// One recognizer is shared by both labels, so a tap anywhere on the control runs the same
        /// command.
        /// </summary>
        readonly TapGestureRecognizer _tap;

        public LargeTextLabel()
        {
            _tap = new TapGestureRecognizer();
            _text = new Label();
            _toggle = new Label { HorizontalOptions = LayoutOptions.End, TextDecorations = TextDecorations.Underline };
            _text.GestureRecognizers.Add(_tap);
            _toggle.GestureRecognizers.Add(_tap);
            Content = new StackLayout { Spacing = 2, Children = { _text, _toggle } };
            // Applies the collapsed state at construction, because the Expanded callback does not
            // run for the default false.
            UpdateExpanded();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool Expanded
        {
            get => (bool)GetValue(ExpandedProperty);
            set => SetValue(ExpandedProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        void UpdateExpanded()
        {
            // -1 removes the line limit; collapsed text stops at CollapsedLines.
            _text.MaxLines = Expanded ? -1 : CollapsedLines;
            _text.LineBreakMode = Expanded ? LineBreakMode.WordWrap : LineBreakMode.TailTruncation;
            _toggle.Text = Expanded ? "Ver menos" : "Ver más";
        }
    }
}
