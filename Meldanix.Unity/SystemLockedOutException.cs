using Meldanix.Types;
using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that the locked login attempt failed.
    /// </summary>
    [Serializable]
    public sealed class SystemLockedOutException : UnityAPIException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "SESSION_SYSTEM_LOCKEDOUT";

        /// <summary>
        /// Created only from a service error; there is no message-only constructor.
        /// </summary>
        internal SystemLockedOutException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor required by [Serializable].
        /// </summary>
        private SystemLockedOutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
