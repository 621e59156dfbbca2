/*
 * Forwards a named event of a view to a bound command. When attached, the behavior copies the
 * view's binding context so Command bindings resolve against it, and it follows later context
 * changes. RegisterEvent looks the event up by name through reflection and subscribes a delegate
 * built from OnEvent. Changing EventName unsubscribes the old handler before subscribing the new
 * one, and detaching removes both subscriptions and clears the context.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace ebank.Behaviors
{
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// _eventInfo and _handler are kept together so the exact delegate that was added can later
        /// be removed.
        /// </summary>
        View _associatedObject;
        EventInfo _eventInfo;
        Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            DeregisterEvent();
            bindable.BindingContextChanged -= OnBindingContextChanged;
            BindingContext = null;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject?.BindingContext;
        }

        void RegisterEvent(string name)
        {
            // Before attachment, or with no name set, nothing is registered; OnAttachedTo calls
            // this again once the view is known.
            if (_associatedObject == null || string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            _eventInfo = _associatedObject.GetType().GetRuntimeEvent(name);
            if (_eventInfo == null)
            {
                throw new ArgumentException($"EventToCommandBehavior: no se encuentra el evento '{name}'");
            }
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent's (object, object) signature lets it bind to the event's own handler type,
            // since reference-typed sender and arguments convert to object.
            _handler = method.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(_associatedObject, _handler);
        }

        void DeregisterEvent()
        {
            if (_eventInfo != null && _handler != null && _associatedObject != null)
            {
                _eventInfo.RemoveEventHandler(_associatedObject, _handler);
            }
            _eventInfo = null;
            _handler = null;
        }

        void OnEvent(object sender, object eventArgs)
        {
            var command = Command;
            if (command == null)
            {
                return;
            }
            // The raw event arguments are passed as the command parameter.
            if (command.CanExecute(eventArgs))
            {
                command.Execute(eventArgs);
            }
        }

        static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Also runs when EventName is set in XAML before attachment; RegisterEvent then
            // returns early and OnAttachedTo does the work.
            behavior.DeregisterEvent();
            behavior.RegisterEvent((string)newValue);
        }
    }
}
