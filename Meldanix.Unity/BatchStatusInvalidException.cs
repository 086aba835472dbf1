using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicated that BatchCompleteDocuments failed because a batch has a status that is
    /// invalid to complete.
    /// </summary>
    [Serializable]
    public sealed class BatchStatusInvalidException: UnityAPIException

    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "BATCHSTATUS_INVALID";

        internal BatchStatusInvalidException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }

        /// <summary>
        /// Needed by [Serializable] so the exception can be deserialized.
        /// </summary>
        private BatchStatusInvalidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
