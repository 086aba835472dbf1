using Meldanix.Types;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicating that the session id referenced is not found
    /// on the server or has expired.
    /// </summary>
    [Serializable]
    public sealed class SessionNotFoundException : UnityAPIException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "SESSION_NOT_FOUND";

        /// <summary>
        /// Overloads allow an explicit message, only the service error, or the error with an inner
        /// exception.
        /// </summary>
        internal SessionNotFoundException(string message, Public.IServiceError error)
            : base(message, error)
        {
        }

        internal SessionNotFoundException(Public.IServiceError error)
            : base(error)
        {
        }

        internal SessionNotFoundException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor required by [Serializable].
        /// </summary>
        private SessionNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
