// Part of the Xamarin.Forms stand-in: EventTrigger, runs its actions when an event of its element fires.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    [ContentProperty("Actions")]
    public sealed class EventTrigger : TriggerBase
    {
        static readonly MethodInfo HandlerMethod = typeof(EventTrigger).GetTypeInfo().GetDeclaredMethod(nameof(OnEventRaised));
        readonly ConditionalWeakTable<BindableObject, Delegate> _handlers = new ConditionalWeakTable<BindableObject, Delegate>();

        public EventTrigger() : base(typeof(BindableObject))
        {
        }

        public IList<TriggerAction> Actions { get; } = new List<TriggerAction>();

        public string Event { get; set; }

        internal override void OnAttachedTo(BindableObject bindable)
        {
            var eventInfo = Event == null ? null : bindable.GetType().GetRuntimeEvent(Event);
            if (eventInfo == null)
            {
                return;
            }
            var handler = HandlerMethod.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
            _handlers.Remove(bindable);
            _handlers.Add(bindable, handler);
        }

        internal override void OnDetachingFrom(BindableObject bindable)
        {
            if (_handlers.TryGetValue(bindable, out var handler))
            {
                bindable.GetType().GetRuntimeEvent(Event)?.RemoveEventHandler(bindable, handler);
                _handlers.Remove(bindable);
            }
        }

        void OnEventRaised(object sender, EventArgs e)
        {
            foreach (var action in Actions)
            {
                action.DoInvoke(sender);
            }
        }
    }
}
