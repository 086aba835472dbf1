using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that Unity API 15 or greater is not connected
    /// to a database conforming to Unity API 14 or greater.
    /// </summary>
    [Serializable]
    public sealed class DatabaseVersionNotSupportedException : UnityAPIException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "DATABASEVERSION_NOTSUPPORTED";

        /// <summary>
        /// Deserialization constructor required by [Serializable].
        /// </summary>
        private DatabaseVersionNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        internal DatabaseVersionNotSupportedException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }
    }
}
