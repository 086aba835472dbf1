using Meldanix.Types;
using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that Unity Server cannot start due to
    /// a failure in validating license data.
    /// </summary>
    [Serializable]
    public class InvalidLicensingException : UnityAPIException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "INVALID_LICENSING";

        /// <inheritdoc/>
        protected InvalidLicensingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        internal InvalidLicensingException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }
    }
}
