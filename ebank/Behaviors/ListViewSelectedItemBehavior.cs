/*
 * Turns taps on a ListView into command calls. The behavior takes the list's binding context so
 * Command and Converter can bind to the page's view model, and follows later context changes until
 * detached. Each tap passes either the converted event arguments or the tapped item to the
 * command.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.Behaviors
{
    public class ListViewSelectedItemBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewSelectedItemBehavior), null);

        public static readonly BindableProperty ConverterProperty =
            BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(ListViewSelectedItemBehavior), null);

        ListView _associatedObject;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            bindable.ItemTapped += OnItemTapped;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemTapped -= OnItemTapped;
            bindable.BindingContextChanged -= OnBindingContextChanged;
            BindingContext = null;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject?.BindingContext;
        }

        /// <summary>
        /// Selection is cleared after every tap, whether or not a command ran.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Reading Command once keeps the check and the calls on the same instance.
            var command = Command;
            if (command != null)
            {
                // With a converter such as SelectedItemEventArgsToSelectedItemConverter the whole
                // ItemTappedEventArgs is converted; without one the tapped item itself is the
                // parameter.
                var parameter = Converter != null
                    ? Converter.Convert(e, typeof(object), null, CultureInfo.CurrentUICulture)
                    : e.Item;
                if (command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
            }
            ((ListView)sender).SelectedItem = null;
        }
    }
}
