using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that an invalid login attempt failed.
    /// </summary>
    [Serializable]
    public sealed class InvalidLoginException : AuthenticationFailedException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "AUTHENTICATION_INVALID_LOGIN";

        internal InvalidLoginException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }

        private InvalidLoginException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
