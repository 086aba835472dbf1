using System;
using System.Runtime.Serialization;

namespace Meldanix.Unity
{
    /// <summary>
    /// The server refused to authenticate the session; the base of the more specific login
    /// failures.
    /// </summary>
    [Serializable]
    public class AuthenticationFailedException : UnityAPIException
    {
        internal const string ErrorCode = "SESSION_AUTHENTICATION_FAILED";

        internal AuthenticationFailedException(Public.IServiceError error, Exception innerException)
            : base(error, innerException)
        {
        }

        protected AuthenticationFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
