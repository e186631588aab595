using System.Linq.Expressions;

namespace TinyIoC
{
    /// <summary>
    /// What to do if a type being registered is already registered with the container
    /// </summary>
    public enum DuplicateImplementationActions
    {
        /// <summary>
        /// Register this single instance with the container.
        /// </summary>
        RegisterSingle,

        /// <summary>
        /// Register this instance withthe container as a multi instance,
        /// only do this if you are sure you entend to have multipleimplementations
        /// of the same interface registered with the container.
        /// </summary>
        RegisterMultiple,

        /// <summary>
        /// Throw a registration exception.
        /// </summary>
        Fail,
    }

    /// <summary>
    /// Defines the action to take when a named resolution fails.
    /// </summary>
    public enum NamedResolutionFailureActions
    {
        /// <summary>
        /// Attempt to resolve the type, using default options.
        /// </summary>
        AttemptUnnamedResolution,

        /// <summary>
        /// Fail resolution, throw a resolution exception.
        /// </summary>
        Fail,
    }

    /// <summary>
    /// Defines the action to take when a type to be resolved is not registered.
    /// </summary>
    public enum UnregisteredResolutionActions
    {
        /// <summary>
        /// Attempt to resolve type, even if the type isn't registered.
        /// 
        /// Registered types/options will always take precedence.
        /// </summary>
        AttemptResolve,

        /// <summary>
        /// Do not attempt to resolve.
        /// </summary>
        Fail,

        /// <summary>
        /// Attempt to resolve, but only if the type is not abstract and not an interface.
        /// </summary>
        GenericsOnly,
    }
}
