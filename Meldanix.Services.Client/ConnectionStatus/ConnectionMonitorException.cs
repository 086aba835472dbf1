/*
 * Exception type for connection monitoring errors with the usual four constructors: one without
 * arguments, one with a message, one with a message and inner exception, and the protected
 * serialization constructor that lets this serializable exception be rebuilt from
 * SerializationInfo.
 */
using System;
using System.Runtime.Serialization;
namespace Meldanix.Services.Client.ConnectionStatus
{
    [Serializable]
    public class ConnectionMonitorException : Exception
    {
        public ConnectionMonitorException()
        {
        }

        public ConnectionMonitorException(string message)
            : base(message)
        {
        }

        public ConnectionMonitorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected ConnectionMonitorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
