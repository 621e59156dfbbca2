// Stand-in for TinyIoC: TinyIoCResolutionException, thrown when a type cannot be resolved.
using System;

namespace TinyIoC
{
    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type, string reason, Exception inner = null)
            : base("Unable to resolve type: " + type.FullName + " (" + reason + ")", inner)
        {
        }
    }
}
