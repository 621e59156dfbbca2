// Part of the Xamarin.Forms stand-in: TapGestureRecognizer (SendTapped(view) is the user tapping the view).
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);

        public event EventHandler Tapped;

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

        public void SendTapped(View sender)
        {
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
            // Xamarin.Forms passes CommandParameter into the TappedEventArgs it raises; this stub
            // builds the args without it.
            Tapped?.Invoke(sender, new TappedEventArgs());
        }
    }
}
