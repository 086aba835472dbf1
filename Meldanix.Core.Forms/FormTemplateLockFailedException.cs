using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form template that could not be locked.
    /// </summary>
    public class FormTemplateLockFailedException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FormTemplateLockFailedException(string message)
            : base(message)
        { }
    }
}
