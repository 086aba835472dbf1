using System;

namespace Meldanix.ShareBaseClient.ShareBaseExceptions
{
    /// <summary>
    /// The base ShareBase exception class.
    /// </summary>
    public class ShareBaseException : Exception
    {
        /// <summary>
        /// Fallback text for a null or empty message. Derived types substitute their own default
        /// first, so this text shows only for direct instances.
        /// </summary>
        internal const string ShareBaseDefaultException = "A ShareBase Exception Occurred.";


        /// <summary>
        /// Constructs the ShareBase exception.
        /// </summary>
        /// <param name="message"> The error message. </param>
        public ShareBaseException(string message) : base(string.IsNullOrEmpty(message) ? ShareBaseDefaultException : message)
        { }

        /// <summary>
        /// Constructs the ShareBase exception.
        /// </summary>
        /// <param name="message"> The error message. </param>
        /// <param name="inner"> The inner exception. </param>
        public ShareBaseException(string message, Exception inner) : base(string.IsNullOrEmpty(message) ? ShareBaseDefaultException : message, inner)
        { }
    }
}
