using System;

namespace Meldanix.ShareBaseClient.ShareBaseExceptions
{
    /// <summary>
    /// This class represents a ShareBase database exception.
    /// </summary>
    public class ShareBaseDatabaseException : ShareBaseException
    {
        /// <summary>
        /// Used in place of a null or empty message. It overrides the base class default for this
        /// type.
        /// </summary>
        internal const string ShareBaseDatabaseError = "An error occurred while accessing ShareBase Database.";

        /// <summary>
        /// Constructs the ShareBase database exception.
        /// </summary>
        /// <param name="message"> The error message. </param>
        public ShareBaseDatabaseException(string message) : base((string.IsNullOrEmpty(message) ? ShareBaseDatabaseError : message))
        { }

        /// <summary>
        /// Constructs the ShareBase database exception.
        /// </summary>
        /// <param name="message"> The error message. </param>
        /// <param name="inner"> The inner exception. </param>
        public ShareBaseDatabaseException(string message, Exception inner) : base((string.IsNullOrEmpty(message) ? ShareBaseDatabaseError : message), inner)
        { }
    }
}
