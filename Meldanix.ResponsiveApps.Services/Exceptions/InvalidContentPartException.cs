using System;
using System.Runtime.Serialization;

namespace Meldanix.ResponsiveApps.Services.Exceptions
{
    /// <summary>
    /// Represents an Invalid Content Part Exception.
    /// </summary>
    public class InvalidContentPartException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the InvalidContentPartException class.
        /// </summary>
        public InvalidContentPartException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidContentPartException class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidContentPartException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidContentPartException class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">inner exception.</param>
        public InvalidContentPartException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the InvalidContentPartException.
        /// </summary>
        /// <param name="info">The SerializationInfo.</param>
        /// <param name="context">The StreamingContext.</param>
        protected InvalidContentPartException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
