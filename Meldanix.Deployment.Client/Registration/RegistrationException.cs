/*
 * Exception subclass that passes a message, and optionally an inner exception, straight to the
 * base constructors.
 */
using System;

namespace Meldanix.Deployment.Client.Registration
{
    public class RegistrationException : Exception
    {
        public RegistrationException(string message) : base(message)
        {
        }

        public RegistrationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
