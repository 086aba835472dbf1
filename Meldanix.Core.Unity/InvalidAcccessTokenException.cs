using System;
using Meldanix.Types;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Invalid access token exception for Unity.
    /// </summary>
    internal class InvalidAcccessTokenException : MeldanixException
    {
        /// <summary>
        /// Both constructors report this one code, so callers can match on it whichever overload
        /// raised the exception.
        /// </summary>
        private const string ExceptionErrorCode = "INVALID_ACCESS_TOKEN";

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAcccessTokenException" /> class.
        /// </summary>
        /// <param name="msg">Description indicating the cause of the exception.</param>
        public InvalidAcccessTokenException(string msg)
            : base(msg, ExceptionErrorCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidAcccessTokenException" /> class.
        /// </summary>
        /// <param name="msg">Description indicating the cause of the exception.</param>
        /// <param name="exception">Dataplugin exception.</param>
        public InvalidAcccessTokenException(string msg, Exception exception)
            : base(msg, ExceptionErrorCode, exception)
        {
        }
    }
}
