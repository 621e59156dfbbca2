// Stand-in for TinyIoC: TinyIoCContainer, a small real container. Register<T>() of a concrete type is multi-instance,
// Register<TInterface, TImpl>() is a singleton, Register(instance) keeps that instance; .AsSingleton() makes a
// type registration a singleton. Resolve builds concrete types (registered or not) through the greediest public
// constructor whose parameters it can all resolve. Registering a type again replaces its registration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyIoC
{
    public sealed partial class TinyIoCContainer
    {
        /// <summary>
        /// Holds one Registration per type in _registrations, guarded by _lock. Each resolution,
        /// nested argument resolutions included, runs under that lock and passes a stack of the
        /// types being built through CanResolve, CanConstruct and Construct, which reject a type
        /// already on that stack.
        /// </summary>
        private readonly Dictionary<Type, Registration> _registrations = new Dictionary<Type, Registration>();
        private readonly object _lock = new object();

        public TinyIoCContainer()
        {
            Register<TinyIoCContainer>(this);
        }

        public RegisterOptions Register<TRegister>()
            where TRegister : class
        {
            return Add(typeof(TRegister), new Registration(typeof(TRegister), singleton: false));
        }

        public RegisterOptions Register<TRegister>(TRegister instance)
            where TRegister : class
        {
            return Add(typeof(TRegister), Registration.ForInstance(instance));
        }

        public RegisterOptions Register<TRegister, TImplementation>()
            where TRegister : class
            where TImplementation : class, TRegister
        {
            var register = typeof(TRegister);
            return Add(register, new Registration(typeof(TImplementation), register.IsInterface || register.IsAbstract));
        }

        public RegisterOptions Register<TRegister, TImplementation>(TImplementation instance)
            where TRegister : class
            where TImplementation : class, TRegister
        {
            return Add(typeof(TRegister), Registration.ForInstance(instance));
        }

        public bool Unregister<TRegister>()
            where TRegister : class
        {
            lock (_lock)
            {
                return _registrations.Remove(typeof(TRegister));
            }
        }

        public TResolve Resolve<TResolve>()
            where TResolve : class
        {
            return (TResolve)Resolve(typeof(TResolve));
        }

        public object Resolve(Type resolveType)
        {
            if (resolveType == null)
            {
                throw new ArgumentNullException(nameof(resolveType));
            }
            lock (_lock)
            {
                return ResolveCore(resolveType, new Stack<Type>());
            }
        }

        private RegisterOptions Add(Type type, Registration registration)
        {
            lock (_lock)
            {
                _registrations[type] = registration;
            }
            return new RegisterOptions(this, type);
        }

        private void SetSingleton(Type type, bool singleton)
        {
            lock (_lock)
            {
                if (!_registrations.TryGetValue(type, out var registration))
                {
                    throw new TinyIoCRegistrationException(type, "it is not registered");
                }
                if (registration.HasInstance)
                {
                    throw new TinyIoCRegistrationException(type, "an instance registration cannot change its lifetime");
                }
                _registrations[type] = new Registration(registration.Implementation, singleton);
            }
        }

        private object ResolveCore(Type type, Stack<Type> building)
        {
            if (_registrations.TryGetValue(type, out var registration))
            {
                if (registration.HasInstance)
                {
                    return registration.Instance;
                }
                if (registration.Singleton)
                {
                    if (registration.Instance == null)
                    {
                        registration.Instance = Construct(registration.Implementation, building);
                    }
                    return registration.Instance;
                }
                return Construct(registration.Implementation, building);
            }
            if (!IsConstructible(type))
            {
                throw new TinyIoCResolutionException(type, "it is not registered and cannot be constructed");
            }
            return Construct(type, building);
        }

        private object Construct(Type type, Stack<Type> building)
        {
            if (building.Contains(type))
            {
                throw new TinyIoCResolutionException(type, "of a circular dependency");
            }
            building.Push(type);
            try
            {
                var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                    .OrderByDescending(c => c.GetParameters().Length);
                foreach (var constructor in constructors)
                {
                    var parameters = constructor.GetParameters();
                    if (!parameters.All(p => CanResolve(p.ParameterType, building)))
                    {
                        continue;
                    }
                    var arguments = parameters.Select(p => ResolveCore(p.ParameterType, building)).ToArray();
                    try
                    {
                        return constructor.Invoke(arguments);
                    }
                    catch (TargetInvocationException ex) when (ex.InnerException != null)
                    {
                        throw new TinyIoCResolutionException(type, "its constructor threw: " + ex.InnerException.Message, ex.InnerException);
                    }
                }
                throw new TinyIoCResolutionException(type, "no public constructor has parameters that can all be resolved");
            }
            finally
            {
                building.Pop();
            }
        }

        private bool CanResolve(Type type, Stack<Type> building)
        {
            if (_registrations.TryGetValue(type, out var registration))
            {
                return registration.HasInstance || registration.Singleton && registration.Instance != null
                    || CanConstruct(registration.Implementation, building);
            }
            return IsConstructible(type) && CanConstruct(type, building);
        }

        private bool CanConstruct(Type type, Stack<Type> building)
        {
            if (building.Contains(type))
            {
                return false;
            }
            building.Push(type);
            try
            {
                return type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                    .Any(c => c.GetParameters().All(p => CanResolve(p.ParameterType, building)));
            }
            finally
            {
                building.Pop();
            }
        }

        private static bool IsConstructible(Type type)
        {
            // Delegate types count as not constructible, so a Func<T> constructor parameter cannot
            // be resolved here, whereas TinyIoC builds such factory delegates itself.
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        private sealed class Registration
        {
            public Registration(Type implementation, bool singleton)
            {
                Implementation = implementation;
                Singleton = singleton;
            }

            public static Registration ForInstance(object instance)
            {
                return new Registration(instance?.GetType(), true) { Instance = instance, HasInstance = true };
            }

            public Type Implementation { get; }
            public bool Singleton { get; }
            public bool HasInstance { get; private set; }
            public object Instance { get; set; }
        }
    }
}
