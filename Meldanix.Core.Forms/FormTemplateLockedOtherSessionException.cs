using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form template that the same user still holds locked in another session.
    /// </summary>
    public class FormTemplateLockedOtherSessionException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FormTemplateLockedOtherSessionException(string message)
            : base(message)
        { }
    }
}
