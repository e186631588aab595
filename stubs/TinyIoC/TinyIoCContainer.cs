// Stand-in for TinyIoC's TinyIoCContainer (the vendored TinyIoC.cs holds only the library's enums).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyIoC
{
    /// <summary>
    /// Registered instances (optionally named), interface-to-implementation registrations built once
    /// on first resolve and shared, and constructor injection for unregistered concrete classes.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        private readonly object padlock = new object();
        private readonly Dictionary<(Type Type, string Name), Registration> registrations = new Dictionary<(Type Type, string Name), Registration>();

        /// <summary>Types whose constructor is running on this thread, to report a dependency cycle.</summary>
        [ThreadStatic]
        private static HashSet<Type> typesBeingBuilt;

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        /// <summary>Returned by the Register calls.</summary>
        public sealed class RegisterOptions
        {
            internal RegisterOptions()
            {
            }
        }

        public RegisterOptions Register<TRegisterType>(TRegisterType instance)
            where TRegisterType : class
        {
            return Register(instance, string.Empty);
        }

        public RegisterOptions Register<TRegisterType>(TRegisterType instance, string name)
            where TRegisterType : class
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            return AddRegistration(typeof(TRegisterType), name, new Registration(instance));
        }

        /// <summary>
        /// Maps TRegisterType to TRegisterImplementation; the implementation is built on the first
        /// resolve and that one instance is returned from then on.
        /// </summary>
        public RegisterOptions Register<TRegisterType, TRegisterImplementation>()
            where TRegisterType : class
            where TRegisterImplementation : class, TRegisterType
        {
            var implementationType = typeof(TRegisterImplementation);
            if (!IsConstructible(implementationType))
            {
                throw new ArgumentException($"{implementationType.FullName} cannot be constructed, so it cannot be registered for {typeof(TRegisterType).FullName}.");
            }

            return AddRegistration(typeof(TRegisterType), string.Empty, new Registration(implementationType));
        }

        public TResolveType Resolve<TResolveType>()
            where TResolveType : class
        {
            return (TResolveType)ResolveInternal(typeof(TResolveType), string.Empty);
        }

        public TResolveType Resolve<TResolveType>(string name)
            where TResolveType : class
        {
            return (TResolveType)ResolveInternal(typeof(TResolveType), name ?? string.Empty);
        }

        public object Resolve(Type resolveType)
        {
            return ResolveInternal(resolveType, string.Empty);
        }

        /// <summary>False when the type is not registered and cannot be constructed, or building it fails.</summary>
        public bool TryResolve<TResolveType>(out TResolveType resolvedType)
        {
            try
            {
                resolvedType = (TResolveType)ResolveInternal(typeof(TResolveType), string.Empty);
                return true;
            }
            catch (TinyIoCResolutionException)
            {
                resolvedType = default;
                return false;
            }
        }

        public bool Unregister<TRegisterType>()
        {
            return Unregister<TRegisterType>(string.Empty);
        }

        public bool Unregister<TRegisterType>(string name)
        {
            lock (padlock)
            {
                return registrations.Remove((typeof(TRegisterType), name ?? string.Empty));
            }
        }

        private RegisterOptions AddRegistration(Type type, string name, Registration registration)
        {
            lock (padlock)
            {
                registrations[(type, name ?? string.Empty)] = registration;
            }

            // TinyIoC's RegisterOptions can switch a registration to AsSingleton or
            // AsMultiInstance; this stub's has no members, so each registration keeps the lifetime
            // it was registered with.
            return new RegisterOptions();
        }

        private Registration FindRegistration(Type type, string name)
        {
            lock (padlock)
            {
                return registrations.TryGetValue((type, name), out var registration) ? registration : null;
            }
        }

        private object ResolveInternal(Type type, string name)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            var registration = FindRegistration(type, name);
            if (registration != null)
            {
                return registration.GetInstance(this);
            }

            if (name.Length > 0)
            {
                throw new TinyIoCResolutionException(type, $"nothing is registered under the name '{name}'.");
            }

            if (!IsConstructible(type))
            {
                throw new TinyIoCResolutionException(type, "it is not registered and is not a concrete class that can be constructed.");
            }

            return Construct(type);
        }

        /// <summary>
        /// Builds a new instance through the public constructor with the most parameters that can
        /// all be resolved (or have a default value), resolving them first.
        /// </summary>
        private object Construct(Type type)
        {
            typesBeingBuilt ??= new HashSet<Type>();
            if (!typesBeingBuilt.Add(type))
            {
                throw new TinyIoCResolutionException(type, "its constructor needs, directly or indirectly, an instance of itself.");
            }

            try
            {
                var constructor = type.GetConstructors()
                    .OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, new HashSet<Type> { type })));
                if (constructor == null)
                {
                    throw new TinyIoCResolutionException(type, "it has no public constructor whose parameters can all be resolved.");
                }

                var arguments = constructor.GetParameters()
                    .Select(p => p.HasDefaultValue && !CanResolve(p.ParameterType, new HashSet<Type> { type })
                        ? p.DefaultValue
                        : ResolveInternal(p.ParameterType, string.Empty))
                    .ToArray();

                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException ex)
                {
                    throw new TinyIoCResolutionException(type, $"its constructor threw {ex.InnerException?.GetType().Name}: {ex.InnerException?.Message}", ex.InnerException);
                }
            }
            finally
            {
                typesBeingBuilt.Remove(type);
            }
        }

        private bool CanResolve(Type type, HashSet<Type> visiting)
        {
            if (FindRegistration(type, string.Empty) != null)
            {
                return true;
            }

            if (!IsConstructible(type) || !visiting.Add(type))
            {
                return false;
            }

            try
            {
                return type.GetConstructors().Any(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, visiting)));
            }
            finally
            {
                visiting.Remove(type);
            }
        }

        private static bool IsConstructible(Type type)
        {
            // Delegates and interfaces are never built here, so Func<T> or IEnumerable<T>
            // parameters fail in this stub unless registered, whereas TinyIoC supplies factories
            // and collections for them.
            return type.IsClass
                && !type.IsAbstract
                && !type.IsArray
                && !type.ContainsGenericParameters
                && type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        /// <summary>A registered instance, or an implementation type built once on first use.</summary>
        private sealed class Registration
        {
            private readonly object gate = new object();
            private readonly Type implementationType;
            private volatile object instance;

            public Registration(object instance)
            {
                this.instance = instance;
            }

            public Registration(Type implementationType)
            {
                this.implementationType = implementationType;
            }

            public object GetInstance(TinyIoCContainer container)
            {
                if (instance != null)
                {
                    return instance;
                }

                lock (gate)
                {
                    instance ??= container.Construct(implementationType);
                    return instance;
                }
            }
        }
    }
}
