using Meldanix.Types;
using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that Unity Server cannot start due to
    /// invalid license data.  Number of allowed maximum has been exceeded.
    /// </summary>
    [Serializable]
    public sealed class MaxLicensesException : InvalidLicensingException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "MAX_LICENSES";

        internal MaxLicensesException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }

        private MaxLicensesException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
