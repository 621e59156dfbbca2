// Part of the Xamarin.Forms stand-in: MessagingCenter, messages between objects (delivered at once, in subscription order).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public static class MessagingCenter
    {
        /// <summary>
        /// Subscribers and their callbacks are held by strong references, so they stay alive until
        /// they unsubscribe; Xamarin.Forms MessagingCenter holds them through weak references.
        /// </summary>
        static readonly List<Subscription> Subscriptions = new List<Subscription>();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            if (sender == null)
            {
                throw new ArgumentNullException(nameof(sender));
            }
            Deliver(message, typeof(TSender), typeof(TArgs), sender, args);
        }

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null)
            where TSender : class
        {
            if (subscriber == null)
            {
                throw new ArgumentNullException(nameof(subscriber));
            }
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
            Add(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));
        }

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            Remove(subscriber, message, typeof(TSender), typeof(TArgs));
        }

        static void Add(object subscriber, string message, Type senderType, Type argsType, object source, Action<object, object> callback)
        {
            lock (Subscriptions)
            {
                Subscriptions.Add(new Subscription(subscriber, message, senderType, argsType, source, callback));
            }
        }

        static void Remove(object subscriber, string message, Type senderType, Type argsType)
        {
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber) && s.Message == message && s.SenderType == senderType && s.ArgsType == argsType);
            }
        }

        static void Deliver(string message, Type senderType, Type argsType, object sender, object args)
        {
            List<Subscription> targets;
            lock (Subscriptions)
            {
                targets = Subscriptions.Where(s => s.Message == message && s.SenderType == senderType && s.ArgsType == argsType).ToList();
            }
            foreach (var subscription in targets)
            {
                bool stillSubscribed;
                lock (Subscriptions)
                {
                    stillSubscribed = Subscriptions.Contains(subscription);
                }
                if (stillSubscribed && (subscription.Source == null || ReferenceEquals(subscription.Source, sender)))
                {
                    subscription.Callback(sender, args);
                }
            }
        }

        sealed class Subscription
        {
            public Subscription(object subscriber, string message, Type senderType, Type argsType, object source, Action<object, object> callback)
            {
                Subscriber = subscriber;
                Message = message;
                SenderType = senderType;
                ArgsType = argsType;
                Source = source;
                Callback = callback;
            }

            public object Subscriber { get; }

            public string Message { get; }

            public Type SenderType { get; }

            public Type ArgsType { get; }

            public object Source { get; }

            public Action<object, object> Callback { get; }
        }
    }
}
