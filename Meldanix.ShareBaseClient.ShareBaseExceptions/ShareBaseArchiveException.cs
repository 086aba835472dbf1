using System;

namespace Meldanix.ShareBaseClient.ShareBaseExceptions
{
    /// <summary>
    /// This exception class represents a ShareBase archive exception.
    /// </summary>
    public class ShareBaseArchiveException : ShareBaseException
    {
        /// <summary>
        /// Used whenever the caller passes a null or empty message, so the exception always carries
        /// some text.
        /// </summary>
        internal const string ShareBaseArchiveFailed = "Failed to archive ShareBase document into OnBase.";

        /// <summary>
        /// Constructs the ShareBase archive exception.
        /// </summary>
        /// <param name="message"> The error message. </param>
        public ShareBaseArchiveException(string message) : base(string.IsNullOrEmpty(message) ? ShareBaseArchiveFailed : message)
        { }

        /// <summary>
        /// Constructs the ShareBase archive exception.
        /// </summary>
        /// <param name="message"> The error message. </param>
        /// <param name="inner"> The inner exception. </param>
        public ShareBaseArchiveException(string message, Exception inner) : base((string.IsNullOrEmpty(message) ? ShareBaseArchiveFailed : message), inner)
        { }
    }
}
