using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form template revision whose type (a draft) the form instance update does not support.
    /// </summary>
    public class FormInvalidRevisionTypeException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FormInvalidRevisionTypeException(string message)
            : base(message)
        { }
    }
}
