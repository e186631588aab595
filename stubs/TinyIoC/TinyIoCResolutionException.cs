// Stand-in for TinyIoC's TinyIoCResolutionException.
using System;

namespace TinyIoC
{
    /// <summary>Thrown when the container cannot give an instance of a type.</summary>
    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type, string reason, Exception innerException = null)
            : base($"The container cannot give a {type?.FullName}: {reason}", innerException)
        {
        }
    }
}
