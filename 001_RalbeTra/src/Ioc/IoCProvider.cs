/*
 * Static facade that forwards every call to TinyIoC's process-wide TinyIoCContainer.Current. All
 * registrations and resolutions in the app therefore share one container. A type must be
 * registered before it is resolved, or TinyIoC's Resolve throws. Register overloads return
 * TinyIoC's RegisterOptions, so callers can chain lifetime settings.
 */
using TinyIoC;

namespace RalbeTra.Ioc
{
    public static class IoCProvider
    {
        public static TinyIoCContainer Current => TinyIoCContainer.Current;

        /// <summary>
        /// Named registration: the same instance is returned only when resolved with this exact
        /// name.
        /// </summary>
        public static TinyIoCContainer.RegisterOptions Register<TRegisterType>(TRegisterType instance, string name)
            where TRegisterType : class => TinyIoCContainer.Current.Register<TRegisterType>(instance, name);

        /// <summary>
        /// Registers an existing object, so each resolve of TRegisterType returns that same
        /// instance.
        /// </summary>
        public static TinyIoCContainer.RegisterOptions Register<TRegisterType>(TRegisterType instance)
            where TRegisterType : class => TinyIoCContainer.Current.Register<TRegisterType>(instance);

        /// <summary>
        /// Maps an abstraction to a concrete class that TinyIoC constructs when it is resolved.
        /// </summary>
        public static TinyIoCContainer.RegisterOptions Register<TRegisterType, TRegisterImplementation>()
            where TRegisterType : class
            where TRegisterImplementation : class, TRegisterType => TinyIoCContainer.Current.Register<TRegisterType, TRegisterImplementation>();

        /// <summary>
        /// Resolves the registration made under this name, pairing with the named Register
        /// overload.
        /// </summary>
        public static TResolveType Resolve<TResolveType>(string name)
            where TResolveType : class => TinyIoCContainer.Current.Resolve<TResolveType>(name);

        public static TResolveType Resolve<TResolveType>()
            where TResolveType : class => TinyIoCContainer.Current.Resolve<TResolveType>();

        /// <summary>
        /// Non-generic form for callers that hold only a runtime Type.
        /// </summary>
        public static object Resolve(System.Type resolveType) => TinyIoCContainer.Current.Resolve(resolveType);

        public static void Unregister<TRegisterType>() => TinyIoCContainer.Current.Unregister<TRegisterType>();

        /// <summary>
        /// Removes only the registration with this name; unnamed registrations of the same type
        /// stay.
        /// </summary>
        public static void Unregister<TRegisterType>(string name) => TinyIoCContainer.Current.Unregister<TRegisterType>(name);
    }
}
