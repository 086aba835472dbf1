using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form template that another user holds locked.
    /// </summary>
    public class FormTemplateLockedException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FormTemplateLockedException(string message)
            : base(message)
        { }
    }
}
