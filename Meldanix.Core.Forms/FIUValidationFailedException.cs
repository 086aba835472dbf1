using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form instance update validation that could not be run.
    /// </summary>
    public class FIUValidationFailedException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FIUValidationFailedException(string message)
            : base(message)
        { }
    }
}
