// Part of the Xamarin.Forms stand-in: Command<T>, a command whose parameter must be a T.
using System;
using System.Reflection;

namespace Xamarin.Forms
{
    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o =>
        {
            if (IsValidParameter(o))
            {
                execute((T)o);
            }
        })
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
        }

        static bool IsValidParameter(object o)
        {
            if (o != null)
            {
                return o is T;
            }
            var t = typeof(T);
            return Nullable.GetUnderlyingType(t) != null || !t.GetTypeInfo().IsValueType;
        }
    }
}
