using Meldanix.Types;
using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that Unity Server cannot start due to
    /// invalid license data.  Number of allowed concurrent has been exceeded.
    /// </summary>
    [Serializable]
    public sealed class MaxConcurrentLicensesException : InvalidLicensingException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "MAX_CONCURRENT_LICENSES";

        internal MaxConcurrentLicensesException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }

        private MaxConcurrentLicensesException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
