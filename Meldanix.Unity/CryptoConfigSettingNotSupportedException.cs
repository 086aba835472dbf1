using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>
    /// An exception indicates that Unity API 14.2 or greater is not configured with 
    /// ProtectedAPICryptoConfig settings.
    /// </summary>
    [Serializable]
    public sealed class CryptoConfigSettingNotSupportedException : UnityAPIException
    {
        /// <summary>
        /// Error code for this exception.
        /// </summary>
        internal const string ErrorCode = "CRYPTOCONFIGSETTING_NOTSUPPORTED";

        /// <summary>
        /// Deserialization constructor required by [Serializable].
        /// </summary>
        private CryptoConfigSettingNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        internal CryptoConfigSettingNotSupportedException(Public.IServiceError error, Exception innerException) : base(error, innerException)
        {
        }
    }
}
