// Stand-in for TinyIoC's TinyIoCResolutionException.
using System;

namespace TinyIoC
{
    /// <summary>Thrown when the container cannot give an instance of a type.</summary>
    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type, string reason, Exception innerException = null)
            : base($"Unable to resolve type: {type?.FullName}: {reason}", innerException)
        {
            ResolveType = type;
        }

        /// <summary>The type that could not be resolved.</summary>
        public Type ResolveType { get; }
    }
}
