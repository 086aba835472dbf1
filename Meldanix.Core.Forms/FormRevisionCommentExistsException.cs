using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A comment added to a form revision that already has one.
    /// </summary>
    public class FormRevisionCommentExistsException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FormRevisionCommentExistsException(string message)
            : base(message)
        { }
    }
}
