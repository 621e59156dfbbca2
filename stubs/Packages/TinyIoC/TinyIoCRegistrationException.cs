// Stand-in for TinyIoC: TinyIoCRegistrationException, thrown when a registration cannot be changed.
using System;

namespace TinyIoC
{
    public class TinyIoCRegistrationException : Exception
    {
        public TinyIoCRegistrationException(Type type, string reason)
            : base("Cannot change the registration of " + type.FullName + " (" + reason + ")")
        {
        }
    }
}
