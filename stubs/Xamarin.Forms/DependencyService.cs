// Part of the Xamarin.Forms stand-in: DependencyService, platform services registered by the host and fetched by the app.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms
{
    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> Implementations = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (Implementations)
            {
                Implementations[typeof(T)] = typeof(TImpl);
                Instances.Remove(typeof(T));
            }
        }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (Implementations)
            {
                // Only types given to Register are found here, so an implementation marked only
                // with the assembly-level Dependency attribute gives null, whereas Xamarin.Forms
                // scans assemblies for that attribute.
                if (!Implementations.TryGetValue(typeof(T), out var implementation))
                {
                    return null;
                }
                if (fetchTarget == DependencyFetchTarget.NewInstance)
                {
                    return (T)Activator.CreateInstance(implementation);
                }
                if (!Instances.TryGetValue(typeof(T), out var instance))
                {
                    instance = Activator.CreateInstance(implementation);
                    Instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }
    }
}
