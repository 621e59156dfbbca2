// Part of the Xamarin.Forms stand-in: ImageButton (SendClicked() is the user tapping it).
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Unlike Xamarin.Forms, this stub has no Clicked, Pressed or Released events and no Aspect or
    /// Padding, so a tap reaches only Command.
    /// </summary>
    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton), null);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), null, propertyChanging: (b, o, n) => ((ImageButton)b).OnCommandChanging((ICommand)o), propertyChanged: (b, o, n) => ((ImageButton)b).OnCommandChanged());

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton), null, propertyChanged: (b, o, n) => ((ImageButton)b).RefreshIsEnabledProperty());

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ImageButton), Color.Default);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ImageButton), -1d);

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(ImageButton), -1);

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public int CornerRadius
        {
            get => (int)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        protected override bool IsEnabledCore => base.IsEnabledCore && (Command == null || Command.CanExecute(CommandParameter));

        // The user taps the button: Command (when it can execute).
        public void SendClicked()
        {
            if (!IsEnabled)
            {
                return;
            }
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        void OnCommandChanging(ICommand oldCommand)
        {
            if (oldCommand != null)
            {
                oldCommand.CanExecuteChanged -= OnCanExecuteChanged;
            }
        }

        void OnCommandChanged()
        {
            if (Command != null)
            {
                Command.CanExecuteChanged += OnCanExecuteChanged;
            }
            RefreshIsEnabledProperty();
        }

        void OnCanExecuteChanged(object sender, EventArgs e)
        {
            RefreshIsEnabledProperty();
        }
    }
}
