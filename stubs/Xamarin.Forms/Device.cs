// Part of the Xamarin.Forms stand-in: Device (platform "Android", phone idiom, the UI loop, timers, opening URIs).
using System;
using System.Collections.Generic;
using System.Threading;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        static readonly HashSet<Timer> Timers = new HashSet<Timer>();
        static SynchronizationContext _uiContext;

        /// <summary>
        /// Fixed at Android and a phone whatever the machine, where Xamarin.Forms reports the
        /// platform and idiom the app really runs on.
        /// </summary>
        public static string RuntimePlatform => Android;

        public static TargetIdiom Idiom => TargetIdiom.Phone;

        public static bool IsInvokeRequired => _uiContext != null && SynchronizationContext.Current != _uiContext;

        // The host gives the UI loop here; without it, the context current when the Application was created is used,
        // and without either, work posted to the main thread runs inline.
        public static void SetUIContext(SynchronizationContext context)
        {
            _uiContext = context;
        }

        internal static void CaptureUIContext()
        {
            if (_uiContext == null)
            {
                _uiContext = SynchronizationContext.Current;
            }
        }

        public static void BeginInvokeOnMainThread(Action action)
        {
            var context = _uiContext;
            if (context == null)
            {
                action();
                return;
            }
            context.Post(_ => action(), null);
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                BeginInvokeOnMainThread(() =>
                {
                    bool again;
                    try
                    {
                        again = callback();
                    }
                    catch
                    {
                        StopTimer(timer);
                        throw;
                    }
                    if (again)
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        StopTimer(timer);
                    }
                });
            }, null, Timeout.Infinite, Timeout.Infinite);
            lock (Timers)
            {
                Timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Nothing is opened here: the URI text goes to Host.Notify, where Xamarin.Forms asks the
        /// platform to open it.
        /// </summary>
        public static void OpenUri(Uri uri)
        {
            Host.Notify("openuri", uri?.ToString());
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            return GetNamedSize(size, targetElementType, false);
        }

        /// <summary>
        /// Fixed sizes that ignore targetElementType and useOldSizes, where Xamarin.Forms asks the
        /// platform for them.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 12;
                case NamedSize.Medium:
                case NamedSize.Body:
                    return 16;
                case NamedSize.Large:
                    return 20;
                default:
                    return 14;
            }
        }

        static void StopTimer(Timer timer)
        {
            lock (Timers)
            {
                Timers.Remove(timer);
            }
            timer.Dispose();
        }
    }
}
