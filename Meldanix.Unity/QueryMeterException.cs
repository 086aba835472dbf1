using System;
using System.Runtime.Serialization;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that each query has a meter that is reset by either 
    /// a function (scheduled functions) or by the frontend (by using the male icon).
    /// If this query meter goes over the max allocated amount, the exception will appear for the user.
    /// </summary>
    [Serializable]
    public sealed class QueryMeterException : InvalidLicensingException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "QUERY_METER_EXCEEDED";

        internal QueryMeterException(Public.IServiceError error, Exception innerException)
            : base(error, innerException)
        {
        }

        private QueryMeterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
