/*
 * Exception that carries only a message, with no extra data.
 */
using System;

namespace ebank.Exceptions
{
    public class UserException : Exception
    {
        public UserException(string message) : base(message)
        {
        }
    }
}
