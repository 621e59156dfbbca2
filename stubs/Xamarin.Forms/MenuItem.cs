// Part of the Xamarin.Forms stand-in: MenuItem (text, icon, command; Activate() is the user choosing it).
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class MenuItem : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MenuItem), null);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuItem), null,
            propertyChanging: (b, o, n) => ((MenuItem)b).OnCommandChanging((ICommand)o),
            propertyChanged: (b, o, n) => ((MenuItem)b).OnCommandChanged((ICommand)n));

        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(MenuItem), null);

        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public event EventHandler Clicked;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        // The user chooses the item: its command runs (when enabled), then Clicked is raised.
        public void Activate()
        {
            if (Command != null && IsEnabled)
            {
                // Always passes null; Xamarin.Forms MenuItem passes its CommandParameter, which
                // this stub does not have.
                Command.Execute(null);
            }
            OnClicked();
        }

        protected virtual void OnClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        void OnCommandChanging(ICommand oldCommand)
        {
            if (oldCommand != null)
            {
                oldCommand.CanExecuteChanged -= OnCanExecuteChanged;
            }
        }

        void OnCommandChanged(ICommand newCommand)
        {
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += OnCanExecuteChanged;
            }
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        void OnCanExecuteChanged(object sender, EventArgs e)
        {
            var command = Command;
            IsEnabled = command == null || command.CanExecute(null);
        }
    }
}
